using System;
using System.Web;

using Jalmetix.Barcode;

namespace Limilabs.Web {
   public class BarcodeHttpHandler : IHttpHandler {
      HttpContext Context;
      const int MaxErrorImageSize = 1000;
      public BarcodeHttpHandler(){}
      #region IHttpHandler Members

      public bool IsReusable {
         get { return false; }
      }

      public void ProcessRequest(HttpContext context) {

         System.IO.MemoryStream ms = new System.IO.MemoryStream();
         context.Response.ContentType = "image/png";
         try {
            this.Context = context;
            BaseBarcode b = CreateBarcodeClass();
            ImageType type = (ImageType)FromQueryString("type", ImageType.Png, typeof(ImageType));
            b.Save( ms,
                    type,
                    FromQueryString("dpiX", 96),
                    FromQueryString("dpiY", 96)
                  );
            foreach (System.Drawing.Imaging.ImageCodecInfo codec in System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders())
               if (codec.FormatID == ImageFormatMapper.ToImageFormat(type).Guid)
                  context.Response.ContentType = codec.MimeType;
         } catch (Exception ex) {
            ms = new System.IO.MemoryStream();
            DrawErrorMessageAndSaveToStream(ex, ms);
         }

         OutputMemoryStreamToResponseObject( context, ms );
         context.Response.OutputStream.Flush();
      }
      #endregion


      private void DrawErrorMessageAndSaveToStream(Exception ex, System.IO.MemoryStream ms) {

         int size;
         if (!int.TryParse(FromQueryString("height"), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out size) || size < 1)
            size = 100;
         size = Math.Min(size, MaxErrorImageSize);

         using (System.Drawing.Bitmap Bitmap = new System.Drawing.Bitmap(size, size)) {
            using ( System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(Bitmap)) {
               g.Clear(System.Drawing.Color.White);
               using( System.Drawing.Font Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif,10)) {
                  System.Drawing.RectangleF RectangleF = new System.Drawing.RectangleF(0, 0, Bitmap.Width-1, Bitmap.Height-1);
                  g.DrawString(ex.ToString(), Font, System.Drawing.Brushes.Black, RectangleF);
               }
            }
            Bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
         }
         Log.WriteException(ex.ToString());
      }

      private static void OutputMemoryStreamToResponseObject( HttpContext context, System.IO.MemoryStream ms) {
         ms.Position = 0;
         byte[] buffer = new byte[1024];
         int read;
         while ((read = ms.Read(buffer, 0, 1024)) != 0) {
            context.Response.OutputStream.Write(buffer, 0, read);
         }
      }

      private BaseBarcode CreateBarcodeClass() {
         BaseBarcode Barcode = BarcodeFactory.GetBarcode((Symbology)FromQueryString("symbology", null, typeof(Symbology)));
         Barcode.Number = FromQueryString("text", string.Empty);
         Barcode.ChecksumAdd = FromQueryString("ChecksumAdd", Barcode.ChecksumAdd);
         Barcode.ChecksumVisible = FromQueryString("ChecksumVisible", Barcode.ChecksumVisible);
         Barcode.FontHeight = (float)FromQueryString("FontHeight", (float)Barcode.FontHeight);
         Barcode.LeftQuietZone = FromQueryString("LeftQuietZone", Barcode.LeftQuietZone);
         Barcode.RightQuietZone = FromQueryString("RightQuietZone", Barcode.RightQuietZone);
         Barcode.Rotation = (RotationType)FromQueryString("rotation", Barcode.Rotation, typeof(RotationType));
         Barcode.NarrowBarWidth = FromQueryString("NarrowBarWidth", Barcode.NarrowBarWidth);
         Barcode.SetMarginsAutomatically = FromQueryString("SetMarginsAutomatically", Barcode.SetMarginsAutomatically);
         Barcode.IsNumberVisible = FromQueryString("IsNumberVisible", Barcode.IsNumberVisible);
         Barcode.Height = FromQueryString("height", Barcode.Height);
         Barcode.ForeColor = System.Drawing.Color.FromArgb(FromQueryString("ForeColor", Barcode.ForeColor.ToArgb()));
         Barcode.BarColor = System.Drawing.Color.FromArgb(FromQueryString("BarColor", Barcode.BarColor.ToArgb()));
         Barcode.BackColor = System.Drawing.Color.FromArgb(FromQueryString("BackColor", Barcode.BackColor.ToArgb()));
         Barcode.Ratio = FromQueryString("Ratio", Barcode.Ratio);

         IBearerBars IBearerBars = Barcode as IBearerBars;
         if( IBearerBars != null) {
            IBearerBars.BearerBars = (BearerBarsType)FromQueryString("BearerBars", IBearerBars.BearerBars, typeof(BearerBarsType));
            IBearerBars.BearerBarsSize = FromQueryString("BearerBarsSize", IBearerBars.BearerBarsSize);
         }

         string CustomText = FromQueryString("CustomText", string.Empty);
         Barcode.CustomText = CustomText == string.Empty ? null : CustomText;
         Barcode.FontName = FromQueryString("FontName", Barcode.FontName);
         Barcode.FontStyle = (FontStyleType)FromQueryString("FontStyle", Barcode.FontStyle, typeof(FontStyleType));
         Barcode.EAN128IsFNC1OmmitedForFixedLength = FromQueryString("EAN128IsFNC1OmmitedForFixedLength", true);
         Barcode.Code128SetMode = (Code128SetMode)FromQueryString("Code128SetMode", Barcode.Code128SetMode, typeof(Code128SetMode));


         return Barcode;
      }

      private string FromQueryString( string parameterName ) {
         return Context.Request[parameterName];
      }

      private string FromQueryString(string parameterName, string defaultValue) {
         string Result = FromQueryString(parameterName);
         if (Result == null) {
            return defaultValue;
         } else {
            return Result;
         }
      }

      private bool FromQueryString(string parameterName, bool defaultValue) {
         string Result = FromQueryString(parameterName);
         if (Result == null) {
            return defaultValue;
         } else {
            return bool.Parse(Result);
         }
      }

      private int FromQueryString(string parameterName, int defaultValue) {
         string Result = FromQueryString(parameterName);
         if (Result == null) {
            return defaultValue;
         } else {
            return int.Parse(Result, System.Globalization.CultureInfo.InvariantCulture);
         }
      }

      private float FromQueryString(string parameterName, float defaultValue) {
         string Result = FromQueryString(parameterName);
         if (Result == null) {
            return defaultValue;
         } else {
            return float.Parse(Result, System.Globalization.CultureInfo.InvariantCulture);
         }
      }

      private Object FromQueryString(string parameterName, object defaultValue, System.Type type) {
         string Result = FromQueryString(parameterName);
         if (Result == null) {
            return defaultValue;
         } else {
            return Enum.Parse(type, Result, true);
         }
      }


	}
}
