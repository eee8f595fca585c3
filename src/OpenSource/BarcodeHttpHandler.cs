/*
 * Serves barcode images over HTTP. It reads the settings from the request, using the same keys
 * BarcodeControl writes into its img URL, builds the barcode through BarcodeFactory, saves it to a
 * memory stream, and copies that stream to the response. If building or saving throws, it draws a
 * square PNG showing the exception message instead. The request context is kept in a field for the
 * Get helpers, which return a default when a key is absent and otherwise parse the text, throwing
 * on malformed values.
 */
using System;
using System.Web;
using Jalmetix.Barcode;

namespace Jalmetix.Web
{
	public class BarcodeHttpHandler : IHttpHandler
	{
		const int bufferSize = 1024;
		/// <summary>
		/// Upper bound in pixels for each side of the error image, whatever height the request asks
		/// for.
		/// </summary>
		const int maxErrorSize = 1000;
		private HttpContext context = null;

		public bool IsReusable
		{
			// The context field holds per-request state, so each request gets a new handler
			// instead of sharing one between concurrent requests.
			get { return false; }
		}

		public void ProcessRequest(HttpContext context)
		{
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			context.Response.ContentType = "image/png";
			try
			{
				this.context = context;
				BaseBarcode barcode = CreateBarcode();
				// Defaults to PNG when the request carries no ImageType value.
				ImageType imageType = (ImageType)Get("ImageType", ImageType.Png, typeof(ImageType));
				barcode.Save(ms, imageType, Get("xDpi", 96), Get("yDpi", 96));
				// Finds the encoder whose format matches the chosen image type and uses its MIME
				// type, such as image/jpeg for JPEG. If no encoder matches, the image/png set
				// above stays.
				foreach (System.Drawing.Imaging.ImageCodecInfo codec in System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders())
					if (codec.FormatID == ImageFormatMapper.ToImageFormat(imageType).Guid)
						context.Response.ContentType = codec.MimeType;
			}
			catch(Exception e)
			{
				// A fresh stream drops any partial image bytes that were written before the
				// failure.
				ms = new System.IO.MemoryStream();
				BuildError(e, ms);
			}

			BuildOutput(context, ms);
			context.Response.OutputStream.Flush();
		}

		private void BuildError(Exception e, System.IO.MemoryStream ms)
		{
			int height;
			// A missing, non-numeric or below-1 height falls back to 100, and the size is then
			// capped. For example, height=5000 gives a 1000×1000 image and height=abc gives
			// 100×100.
			if (!int.TryParse(Get("height"), out height) || height < 1)
				height = 100;
			height = Math.Min(height, maxErrorSize);
			using(System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(height, height))
			{
				using(System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
				{
					// blank background
					g.Clear(System.Drawing.Color.White);
					// draw error message
					using(System.Drawing.Font f = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10))
					{
						// The rectangle is one pixel smaller than the bitmap, and DrawString wraps
						// the message within it.
						System.Drawing.RectangleF rect = new System.Drawing.RectangleF(0, 0, bitmap.Width-1, bitmap.Height-1);
						g.DrawString(e.Message, f, System.Drawing.Brushes.Black, rect);
					}
				} // g
				bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
			}
		}

		private static void BuildOutput(HttpContext context, System.IO.MemoryStream ms)
		{
			// Rewind first, because Save and BuildError leave the position at the end and reading
			// from there would copy nothing.
			ms.Position = 0;
			byte[] buff = new byte[bufferSize];
			int read;
			while ((read = ms.Read(buff, 0, bufferSize)) != 0)
			{
				context.Response.OutputStream.Write(buff, 0, read);
			}
		}

		private BaseBarcode CreateBarcode()
		{
			// Symbology has no default. When the key is missing, the null cannot be unboxed to
			// Symbology, and the resulting exception leads to the error image.
			Symbology symbology = (Symbology)Get("symbology", null, typeof(Symbology));
			BaseBarcode barcode = BarcodeFactory.GetBarcode(symbology);
			barcode.Number = Get("number", string.Empty);
			barcode.ChecksumAdd = Get("checksumAdd", barcode.ChecksumAdd);
			barcode.ChecksumVisible = Get("checksumVisible", barcode.ChecksumVisible);
			barcode.FontHeight = Get("fontHeight", (float)barcode.FontHeight);
			barcode.LeftQuietZone = Get("leftQuietZone", barcode.LeftQuietZone);
			barcode.RightQuietZone = Get("rightQuietZone", barcode.RightQuietZone);
			barcode.Rotation = (RotationType)Get("rotation", barcode.Rotation, typeof(RotationType));
			barcode.NarrowBarWidth = Get("narrowBarWidth", barcode.NarrowBarWidth);
			barcode.SetMarginsAutomatically = Get("setMarginsAutomatically", barcode.SetMarginsAutomatically);
			barcode.IsNumberVisible = Get("isNumberVisible", barcode.IsNumberVisible);
			barcode.Height = Get("height", barcode.Height);
			// Colors arrive as the signed ARGB integers BarcodeControl sends, and FromArgb
			// restores the alpha as well.
			barcode.ForeColor = System.Drawing.Color.FromArgb(Get("foreColor", barcode.ForeColor.ToArgb()));
			barcode.BarColor = System.Drawing.Color.FromArgb(Get("BarColor", barcode.BarColor.ToArgb()));
			barcode.BackColor = System.Drawing.Color.FromArgb(Get("backColor", barcode.BackColor.ToArgb()));
			barcode.Ratio = Get("ratio", barcode.Ratio);
			if (barcode is IBearerBars)
			{
				IBearerBars bearerBars = (IBearerBars)barcode;
				bearerBars.BearerBars = (BearerBarsType)Get("bearerBars", bearerBars.BearerBars, typeof(BearerBarsType));
				bearerBars.BearerBarsSize = Get("bearerBarsSize", bearerBars.BearerBarsSize);
			}
			string customText = Get("customText", "");
			barcode.CustomText = customText == "" ? null : customText;
			barcode.FontName = Get("fontName", barcode.FontName);
			barcode.FontStyle = (FontStyleType)Get("fontStyle", barcode.FontStyle, typeof(FontStyleType));
			// Unlike the other settings, this one defaults to false instead of to the barcode's
			// current value.
			barcode.EAN128IsFNC1OmmitedForFixedLength = Get("ean128IsFNC1Ommited", false);
			barcode.Code128SetMode = (Code128SetMode)Get("code128SetMode", barcode.Code128SetMode, typeof(Code128SetMode));

			return barcode;
		}

		private string Get(string key)
		{
			return context.Request[key];
		}

		private string Get(string key, string def)
		{
			string value = Get(key);
			if (value == null)
				return def;
			return value;
		}

		private bool Get(string key, bool def)
		{
			string value = Get(key);
			if (value == null)
				return def;
			// bool.Parse accepts True or False in any letter case, which matches how the control
			// writes booleans. Anything else throws FormatException, which ProcessRequest turns
			// into the error image.
			return bool.Parse(value);
		}

		private	int Get(string key, int	def)
		{
			string value = Get(key);
			if (value == null)
				return def;
			return int.Parse(value);
		}

		private float Get(string key, float def)
		{
			string value = Get(key);
			if (value == null)
				return def;
			return float.Parse(value);
		}

		private object Get(string key, object def, Type type)
		{
			string value = Get(key);
			if (value == null)
				return def;
			// Enum.Parse accepts the member names the control sends and also numeric strings. An
			// unknown name throws ArgumentException.
			return Enum.Parse(type, value);
		}
	}
} // Namespace
