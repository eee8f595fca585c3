/*
 * Renders a barcode image for an HTTP request, with every barcode setting read from request
 * parameters. ProcessRequest stores the context in a field, CreateBarcodeClass builds and
 * configures the barcode through the FromQueryString overloads, and the barcode is saved into a
 * memory stream. The matching image MIME type is then set, and the stream is copied to the
 * response. Any exception replaces the output with a PNG showing the exception text.
 */
using System;
using System.Web;

using Jalmetix.Barcode;

namespace Limilabs.Web {
   public class BarcodeHttpHandler : IHttpHandler {
      /// <summary>
      /// Holds the current request context so the FromQueryString overloads can read parameters; it
      /// must be set before CreateBarcodeClass runs.
      /// </summary>
      HttpContext Context;
      const int MaxErrorImageSize = 1000;
      public BarcodeHttpHandler(){}
      #region IHttpHandler Members

      /// <summary>
      /// Returns false because the handler keeps per-request state in Context, so one instance is
      /// not shared across requests.
      /// </summary>
      public bool IsReusable {
         get { return false; }
      }

      public void ProcessRequest(HttpContext context) {

         System.IO.MemoryStream ms = new System.IO.MemoryStream();
         // PNG is set up front so an error image, which is always PNG, still matches if a failure
         // occurs before the codec loop runs.
         context.Response.ContentType = "image/png";
         try {
            this.Context = context;
            BaseBarcode barcode = CreateBarcodeClass();
            ImageType type = (ImageType)FromQueryString("type", ImageType.Png, typeof(ImageType));
            barcode.Save( ms,
                    type,
                    FromQueryString("dpiX", 96),
                    FromQueryString("dpiY", 96)
                  );
            // Finds the encoder whose format GUID matches the chosen image type and uses its MIME
            // type; if none matches, the PNG default stays.
            foreach (System.Drawing.Imaging.ImageCodecInfo codec in System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders())
               if (codec.FormatID == ImageFormatMapper.ToImageFormat(type).Guid)
                  context.Response.ContentType = codec.MimeType;
         } catch (Exception ex) {
            // A fresh stream drops any partial barcode bytes written before the failure.
            ms = new System.IO.MemoryStream();
            DrawErrorMessageAndSaveToStream(ex, ms);
         }

         OutputMemoryStreamToResponseObject( context, ms );
         context.Response.OutputStream.Flush();
      }
      #endregion


      private void DrawErrorMessageAndSaveToStream(Exception ex, System.IO.MemoryStream ms) {

         int size;
         // The square error image takes its side from the height parameter: a missing, unparsable
         // or non-positive value gives 100, and 5000 is clamped to 1000.
         if (!int.TryParse(FromQueryString("height"), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out size) || size < 1)
            size = 100;
         size = Math.Min(size, MaxErrorImageSize);

         using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(size, size)) {
            using ( System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap)) {
               g.Clear(System.Drawing.Color.White);
               using( System.Drawing.Font font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif,10)) {
                  System.Drawing.RectangleF rectangle = new System.Drawing.RectangleF(0, 0, bitmap.Width-1, bitmap.Height-1);
                  g.DrawString(ex.ToString(), font, System.Drawing.Brushes.Black, rectangle);
               }
            }
            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
         }
         Log.WriteException(ex.ToString());
      }

      private static void OutputMemoryStreamToResponseObject( HttpContext context, System.IO.MemoryStream ms) {
         // Save leaves the position at the end, so it is reset before copying in 1024-byte chunks.
         ms.Position = 0;
         byte[] buffer = new byte[1024];
         int read;
         while ((read = ms.Read(buffer, 0, 1024)) != 0) {
            context.Response.OutputStream.Write(buffer, 0, read);
         }
      }

      private BaseBarcode CreateBarcodeClass() {
         // With no symbology parameter, the null default cannot be unboxed to the enum, so this
         // throws and the error image is returned.
         BaseBarcode barcode = BarcodeFactory.GetBarcode((Symbology)FromQueryString("symbology", null, typeof(Symbology)));
         barcode.Number = FromQueryString("text", string.Empty);
         barcode.ChecksumAdd = FromQueryString("ChecksumAdd", barcode.ChecksumAdd);
         barcode.ChecksumVisible = FromQueryString("ChecksumVisible", barcode.ChecksumVisible);
         barcode.FontHeight = FromQueryString("FontHeight", (float)barcode.FontHeight);
         barcode.LeftQuietZone = FromQueryString("LeftQuietZone", barcode.LeftQuietZone);
         barcode.RightQuietZone = FromQueryString("RightQuietZone", barcode.RightQuietZone);
         barcode.Rotation = (RotationType)FromQueryString("rotation", barcode.Rotation, typeof(RotationType));
         barcode.NarrowBarWidth = FromQueryString("NarrowBarWidth", barcode.NarrowBarWidth);
         barcode.SetMarginsAutomatically = FromQueryString("SetMarginsAutomatically", barcode.SetMarginsAutomatically);
         barcode.IsNumberVisible = FromQueryString("IsNumberVisible", barcode.IsNumberVisible);
         // This same height parameter also sizes the error image.
         barcode.Height = FromQueryString("height", barcode.Height);
         // Colors travel as signed ARGB integers, e.g. -16777216 is 0xFF000000, opaque black.
         barcode.ForeColor = System.Drawing.Color.FromArgb(FromQueryString("ForeColor", barcode.ForeColor.ToArgb()));
         barcode.BarColor = System.Drawing.Color.FromArgb(FromQueryString("BarColor", barcode.BarColor.ToArgb()));
         barcode.BackColor = System.Drawing.Color.FromArgb(FromQueryString("BackColor", barcode.BackColor.ToArgb()));
         barcode.Ratio = FromQueryString("Ratio", barcode.Ratio);

         // Bearer bar settings apply only to barcode types that implement this interface; for
         // other types those parameters are ignored.
         IBearerBars bearerBars = barcode as IBearerBars;
         if( bearerBars != null) {
            bearerBars.BearerBars = (BearerBarsType)FromQueryString("BearerBars", bearerBars.BearerBars, typeof(BearerBarsType));
            bearerBars.BearerBarsSize = FromQueryString("BearerBarsSize", bearerBars.BearerBarsSize);
         }

         string customText = FromQueryString("CustomText", string.Empty);
         // An empty or missing CustomText becomes null.
         barcode.CustomText = customText == string.Empty ? null : customText;
         barcode.FontName = FromQueryString("FontName", barcode.FontName);
         barcode.FontStyle = (FontStyleType)FromQueryString("FontStyle", barcode.FontStyle, typeof(FontStyleType));
         // Defaults to true rather than the barcode's current value.
         barcode.EAN128IsFNC1OmmitedForFixedLength = FromQueryString("EAN128IsFNC1OmmitedForFixedLength", true);
         barcode.Code128SetMode = (Code128SetMode)FromQueryString("Code128SetMode", barcode.Code128SetMode, typeof(Code128SetMode));


         return barcode;
      }

      private string FromQueryString( string parameterName ) {
         // The HttpRequest indexer searches the query string, form, cookies and server variables
         // in turn, and returns null when the name is absent.
         return Context.Request[parameterName];
      }

      private string FromQueryString(string parameterName, string defaultValue) {
         string value = FromQueryString(parameterName);
         if (value == null) {
            return defaultValue;
         } else {
            return value;
         }
      }

      private bool FromQueryString(string parameterName, bool defaultValue) {
         string value = FromQueryString(parameterName);
         if (value == null) {
            return defaultValue;
         } else {
            // Missing parameters fall back to the default, but present ones must parse or the
            // exception reaches ProcessRequest and yields the error image.
            return bool.Parse(value);
         }
      }

      private int FromQueryString(string parameterName, int defaultValue) {
         string value = FromQueryString(parameterName);
         if (value == null) {
            return defaultValue;
         } else {
            return int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
         }
      }

      private float FromQueryString(string parameterName, float defaultValue) {
         string value = FromQueryString(parameterName);
         if (value == null) {
            return defaultValue;
         } else {
            return float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
         }
      }

      private Object FromQueryString(string parameterName, object defaultValue, System.Type type) {
         string value = FromQueryString(parameterName);
         if (value == null) {
            return defaultValue;
         } else {
            // Matching is case-insensitive, and a numeric string is also accepted as the
            // underlying enum value.
            return Enum.Parse(type, value, true);
         }
      }


	}
}
