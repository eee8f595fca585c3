using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Text;

namespace Jalmetix.Barcode
{
	/// <summary>
	/// BaseBarcode class
	/// </summary>
	public abstract class BaseBarcode:IBaseBarcode
	{
		#region Variables
		/// <summary>
		/// Checksum string
		/// </summary>
		protected string Checksum = null;
		/// <summary>
		/// Number to encode
		/// </summary>
		private string number;
		/// <summary>
		/// Binary barcode data
		/// </summary>
		protected byte[] BarcodeData;
		/// <summary>
		/// Children created
		/// </summary>
		protected ArrayList Children	=new ArrayList();
		/// <summary>
		/// License
		/// </summary>
		protected Jalmetix.License.CryptoLicense License;
		/// <summary>
		/// Rotation is applied by casting to RotateFlipType in _RotateImage, so these enum values
		/// must match RotateFlipType members.
		/// </summary>
		private RotationType _rotation		= RotationType.Degrees0;
		private int _narrowBarWidth			= 1;
		private int _width					= -1;
		private int _height 				= 100;
		private Color _barColor				= Color.Black;
		private Color _backColor			= Color.White;
		private Color _foreColor			= Color.SteelBlue;
		private int _ratio					= 2;
		private bool _IsNumberVisible		= true;
		private string _customText			= null;
		private int _LeftQuietZone			= 0;
		private int _RightQuietZone			= 0;
		private bool _SetMarginsAutomatically = true;
		/// <summary>
		/// Fraction of Height reserved for the text label. It must stay strictly between 0 and 1,
		/// as the FontHeight setter enforces.
		/// </summary>
		private double _FontHeight		= 0.15f;
		private FontStyleType _FontStyle= FontStyleType.Regular;
		private string _FontName		= FontFamily.GenericSansSerif.Name;
		private bool _ChecksumAdd = true;
		private bool _EAN128IsFNC1OmmitedForFixedLength = false;
		private Code128SetMode _code128SetMode	= Code128SetMode.BestFitABC;
		private bool _ChecksumVisible		= true;
		#endregion

		/// <summary>
		/// EAN/UPC digit patterns of set L (odd parity), 1 bar, 0 space
		/// </summary>
		protected internal static readonly byte[][] LeftOddSymbol = new byte[][]
		{
			new byte[] {0,0,0,1,1,0,1},
			new byte[] {0,0,1,1,0,0,1},
			new byte[] {0,0,1,0,0,1,1},
			new byte[] {0,1,1,1,1,0,1},
			new byte[] {0,1,0,0,0,1,1},
			new byte[] {0,1,1,0,0,0,1},
			new byte[] {0,1,0,1,1,1,1},
			new byte[] {0,1,1,1,0,1,1},
			new byte[] {0,1,1,0,1,1,1},
			new byte[] {0,0,0,1,0,1,1}
		};
		/// <summary>
		/// EAN/UPC digit patterns of set G (even parity)
		/// </summary>
		protected internal static readonly byte[][] LeftEvenSymbol = new byte[][]
		{
			new byte[] {0,1,0,0,1,1,1},
			new byte[] {0,1,1,0,0,1,1},
			new byte[] {0,0,1,1,0,1,1},
			new byte[] {0,1,0,0,0,0,1},
			new byte[] {0,0,1,1,1,0,1},
			new byte[] {0,1,1,1,0,0,1},
			new byte[] {0,0,0,0,1,0,1},
			new byte[] {0,0,1,0,0,0,1},
			new byte[] {0,0,0,1,0,0,1},
			new byte[] {0,0,1,0,1,1,1}
		};
		/// <summary>
		/// EAN/UPC digit patterns of set R (right half)
		/// </summary>
		protected internal static readonly byte[][] RightEvenSymbol = new byte[][]
		{
			new byte[] {1,1,1,0,0,1,0},
			new byte[] {1,1,0,0,1,1,0},
			new byte[] {1,1,0,1,1,0,0},
			new byte[] {1,0,0,0,0,1,0},
			new byte[] {1,0,1,1,1,0,0},
			new byte[] {1,0,0,1,1,1,0},
			new byte[] {1,0,1,0,0,0,0},
			new byte[] {1,0,0,0,1,0,0},
			new byte[] {1,0,0,1,0,0,0},
			new byte[] {1,1,1,0,1,0,0}
		};

		#region Abstract Methods
		/// <summary>
		/// Creates subittems of barcode
		/// </summary>
		protected abstract void CreateChildren();

		/// <summary>
		/// Adds checksum characters
		/// </summary>
		protected abstract void AddChecksum();

		#endregion

		/// <summary>
		/// Gets or sets rotation of rendered barcode
		/// </summary>
		public RotationType Rotation
		{
			get{return _rotation;}
			set{_rotation = value;}
		}

		/// <summary>
		/// Narrow bar width in pixels
		/// </summary>
		public int NarrowBarWidth
		{
			get{return _narrowBarWidth;}
			set{_narrowBarWidth = value;}}
		/// <summary>
		/// Gets barcode width in pixels
		/// </summary>
		public int GetWidth() 
		{
			// Width is the rightmost edge of any child renderer, so it is 0 until CreateChildren
			// has filled Children. The right quiet zone counts only because a child, the text
			// label, spans it.
			int max = 0;
			foreach(Renderers.IRenderer item in this.Children)
			{
				max = Math.Max(max,item.X + item.GetWidth());
			}
			return max;
		}


		/// <summary>
		/// Barcode height in pixels
		/// </summary>
		public int Height
		{
			get{return _height;}
			set{_height = value;}}

		#region Colors
		/// <summary>
		/// Gets or sets bar color
		/// </summary>
		public Color BarColor
		{
			get{return _barColor;}
			set{_barColor = value;}}

		/// <summary>
		/// Gets or sets barckround color
		/// </summary>
		public Color BackColor
		{
			get{return _backColor;}
			set{_backColor = value;}
		}
		
		/// <summary>
		/// Gets or sets foreground color
		/// </summary>
		public Color ForeColor
		{
			get{return _foreColor;}
			set{_foreColor = value;}
		}

		/// <summary>
		/// Gets or sets bar color as OLE_COLOR
		/// </summary>
		public int BarColorOle
		{
			get{return System.Drawing.ColorTranslator.ToOle(_barColor);}
			set{_barColor = System.Drawing.ColorTranslator.FromOle(value);}
		}

		/// <summary>
		/// Gets or sets back color as OLE_COLOR
		/// </summary>
		public int BackColorOle
		{
			get{return System.Drawing.ColorTranslator.ToOle(_backColor);}
			set{_backColor = System.Drawing.ColorTranslator.FromOle(value);}
		}
		
		/// <summary>
		/// Gets or sets foreground color as OLE_COLOR
		/// </summary>
		public int ForeColorOle
		{
			get{return System.Drawing.ColorTranslator.ToOle(_foreColor);}
			set{_foreColor = System.Drawing.ColorTranslator.FromOle(value);}
		}

		#endregion

		/// <summary>
		/// Gets or sets wide/narrow bars ratio
		/// </summary>
		public int Ratio
		{
			get{return _ratio;}
			set{_ratio = value;}
		}

		/// <summary>
		/// If true barcode number is visible
		/// </summary>
		public bool IsNumberVisible
		{
			get{return _IsNumberVisible;}
			set{_IsNumberVisible = value;}
		}

		/// <summary>
		/// Gets or sets barcode number
		/// </summary>
		/// <exception cref="System.ArgumentNullException">The value of 'value' cannot be null. </exception>
		public string Number
		{
			get{return number;}
			set
			{
				// Only null is rejected. An empty string is stored and passed on to the symbology
				// code.
				if(value == null)
				{
					throw new System.ArgumentNullException("Number");
				}
				number = value;
			}
		}


		/// <summary>
		/// If set string wich will be rendered instead of Number
		/// </summary>
		public string CustomText
		{
			get{return _customText;}
			set{_customText = value;}
		}


		/// <summary>
		/// Gets or sets quiet zone in pixels wich will be created left of the barcode.
		/// </summary>
		/// <exception cref="System.ArgumentException">LeftQuietZone must be greater than 0</exception>
		public int LeftQuietZone
		{
			get
			{
				// With automatic margins the stored value is ignored and the zone is nine narrow
				// bars: NarrowBarWidth 3 gives 27 px. The setter still stores its value, which
				// takes effect once automatic margins are turned off.
				if (this.SetMarginsAutomatically)
				{
					return this.NarrowBarWidth * 9;
				}
				return this._LeftQuietZone;
			}
			set
			{
				// Zero is accepted; only negative values throw.
				if(value < 0)
				{
					throw new ArgumentException("LeftQuietZone must be greater than 0");
				}
				_LeftQuietZone = value;
			}
		}

		/// <summary>
		/// Gets or sets quiet zone in pixels wich will be created right of the barcode.
		/// </summary>
		/// <exception cref="System.ArgumentException">LeftQuietZone must be greater than 0</exception>
		public int RightQuietZone
		{
			get
			{
				if (this.SetMarginsAutomatically)
				{
					return this.NarrowBarWidth * 9;
				}
				return this._RightQuietZone;
			}
			set
			{
				// Zero is accepted; only negative values throw.
				if(value < 0)
				{
					throw new ArgumentException("LeftQuietZone must be greater than 0");
				}
				_RightQuietZone = value;
			}
		}

		public bool SetMarginsAutomatically
		{
			get{return _SetMarginsAutomatically;}
			set{_SetMarginsAutomatically = value;}
		}

		/// <summary>
		/// Gets or sets how much height of barcode should a text label have.
		/// </summary>
		/// <exception cref="System.ArgumentException">FontHeight must be between 0 and 1.0</exception>
		public double FontHeight
		{
			get{return _FontHeight;}
			set
			{
				// Both bounds are exclusive: 0 and 1 both throw.
				if(value <= 0 || value >= 1)
				{
					throw new ArgumentException("FontHeight must be between 0 and 1.0");
				}
				_FontHeight = value;
			}
		}

		/// <summary>
		/// Gets height of the text label.
		/// </summary>
		protected int _TextHeight
		{
			get
			{
				if(this.IsNumberVisible)
				{
					// The result is truncated: Height 100 × 0.15 gives 15 px, and Height 5 × 0.15
					// = 0.75 gives 0. A hidden label reserves no height, so the bars get the full
					// Height.
					return (int)(this.Height * this.FontHeight);
				}
				return 0;
			}
		}

		/// <summary>
		/// Text label font style
		/// </summary>
		public FontStyleType FontStyle
		{
			get{return _FontStyle;}
			set{_FontStyle = value;}
		}

		/// <summary>
		/// Text label font family name
		/// </summary>
		public string FontName
		{
			get{return _FontName;}
			set{_FontName = value;}
		}

		/// <summary>
		/// True if geometric check number should be added to barcode
		/// </summary>
		public bool ChecksumAdd
		{
			get{return _ChecksumAdd;}
			set
			{
				// Turning the checksum off also drops any checksum computed by an earlier render.
				_ChecksumAdd = value;
				if(_ChecksumAdd == false)
				{
					this.Checksum = null;
				}
			}
		}

		/// <summary>
		/// True if FNC1 control character is omitted for fixed length fields
		/// </summary>
		public bool EAN128IsFNC1OmmitedForFixedLength
		{
			get{return _EAN128IsFNC1OmmitedForFixedLength;}
			set{_EAN128IsFNC1OmmitedForFixedLength = value;}
		}

		/// <summary>
		/// Gets or sets Code128 set mode
		/// </summary>
		public Code128SetMode Code128SetMode
		{
			get{return _code128SetMode;}
			set{_code128SetMode = value;}
		}

		/// <summary>
		/// If true checksum character(s) is visible in barcode text.
		/// </summary>
		public bool ChecksumVisible
		{
			get{return _ChecksumVisible;}
			set{_ChecksumVisible = value;}
		}
		/// <summary>
		/// Initializes a new instance of BaseBarcode and validates the license.
		/// </summary>
		public BaseBarcode()
		{this.License = Jalmetix.License.CryptoLicenseProvider.Validate(this.GetType(),false);}
#region GDI+ render
		/// <summary>
		/// Creates Bitmap barcode
		/// </summary>
		/// <returns>System.Drawing.Bitmap</returns>
		private Bitmap _GDI_Render()
		{
			// The bitmap is the bounding box of all children measured from the origin.
			int maxX = 0;
			int maxY = 0;
			foreach(Renderers.IRenderer item in this.Children)
			{
				maxX = Math.Max(maxX,item.X + item.GetWidth());
				maxY = Math.Max(maxY,item.Y + item.Height);
			}
			this._width = maxX;
			return new Bitmap(maxX, maxY);
		}
		/// <summary>
		/// Renders barcode to Bitmap
		/// </summary>
		/// <returns>System.Drawing.Bitmap</returns>
		public Bitmap Render()
		{
			// Order matters. Barcode data and checksum must exist before CreateChildren builds
			// renderers from them, and the children must exist before the bitmap can be sized.
			CreateBarcodeData(this.Number);
			CreateChildren();
			Bitmap result = _GDI_Render();
			using(Graphics g = Graphics.FromImage(result))
			{
				// Fills the whole bitmap with BackColor before the children draw over it.
				g.Clear(BackColor);
				_GDI_Render(g, 0,0);
			}
			// Rotation is applied to the finished bitmap, so for 90 and 270 degrees the returned
			// width and height are swapped.
			_RotateImage(result);
			return result;
		}
		/// <summary>
		/// Renders barcode to Bitmap
		/// </summary>
		public Bitmap Render(float xDpi, float yDpi)
		{
      Bitmap image=Render();
			try
			{
				// On failure the bitmap is disposed before rethrowing. On success the caller owns
				// it.
				image.SetResolution(xDpi,yDpi);
			}
			catch
			{
				image.Dispose();
				throw;
			}
      return image;
		}
		/// <summary>
		/// Renders barcode to Bitmap
		/// </summary>
		public IntPtr RenderHbitmap()
		{
      // GetHbitmap creates a separate GDI bitmap, so the managed image can be disposed here. The
      // caller owns the returned handle and must release it.
      using(Bitmap image=Render())
			{
				return image.GetHbitmap();
			}
		}

		/// <summary>
		/// Renders barcode to Bitmap
		/// </summary>
		public IntPtr RenderHbitmap(float xDpi, float yDpi)
		{
      using(Bitmap image=Render(xDpi,yDpi))
			{
				return image.GetHbitmap();
			}
		}
		/// <summary>
		/// Metoda Renders the barcode.
		/// <br>Render rotated barcode at a desired position.</br>
		/// </summary>
		public void Render(Graphics g, int x, int y)
		{
			CreateBarcodeData(this.Number);
			CreateChildren();
			
			// Rotation here is a transform on the caller's Graphics, not a bitmap flip. The
			// translation shifts the rotated symbol by its height or width. Degrees0 leaves the
			// identity matrix.
			Matrix matrix = new Matrix();


			switch (this.Rotation)
			{
				case RotationType.Degrees90:
					matrix.Translate(this.Height,0);
					matrix.RotateAt(90,new PointF(x,y ));
					break;
				case RotationType.Degrees180:
					matrix.Translate(this.GetWidth(),this.Height);
					matrix.RotateAt(180,new PointF(x,y ));
					break;
				case RotationType.Degrees270:
					matrix.Translate(0,this.GetWidth());
					matrix.RotateAt(270,new PointF(x,y ));
					break;
			}
			g.Transform = matrix;
			matrix.Dispose();
			using(SolidBrush brush = new SolidBrush(this.BackColor))
			{
				// The background is filled in unrotated symbol coordinates, so the transform
				// rotates it along with the bars.
				g.FillRectangle(brush,x,y, GetWidth(), Height);
			}
			_GDI_Render(g, x,y);
			// Resets to identity, not to any transform the caller had set before.
			g.ResetTransform();
		}
		/// <summary>
		/// Metoda GDI renders the barcode.
		/// </summary>
		private void _GDI_Render(Graphics g, int x, int y)
		{
			foreach(Renderers.IRenderer renderer in this.Children)
			{
				// When the number is hidden, only text elements are skipped. The watermark below
				// is drawn last, on top of everything.
				if(this.IsNumberVisible || !(renderer is TextElement))
				{
					renderer.Render(g,x,y,this);
				}
			}
			_OutputLicensePremium(g, x, y);
		
		}
		/// <summary>
		/// Renders barcode into specified array
		/// </summary>
		/// <param name="imageType">Type of image</param>
		/// <returns>byte[]</returns>
		public byte[] Render(ImageType imageType)
		{
			// The returned bytes are the encoded image file, in the format given by imageType.
			using(MemoryStream ms = new MemoryStream())
			{
				Save(ms, imageType);
				return ms.ToArray();
			}
		}
		/// <summary>
		/// Renders barcode into specified array
		/// </summary>
		/// <param name="imageType">Type of image</param>
		/// <returns>byte[]</returns>
		public byte[] Render(ImageType imageType,float xDpi, float yDpi)
		{
			using(MemoryStream ms = new MemoryStream())
			{
				Save(ms, imageType, xDpi, yDpi);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Saves barcode to a file
		/// </summary>
		/// <param name="fileName">
		/// Name of the destination file
		/// </param>
		/// <param name="imageType">
		/// Image format
		/// </param>
		public void Save(string fileName, ImageType imageType)
		{
			using(Bitmap image=Render())
			{
				image.Save(fileName, ImageFormatMapper.ToImageFormat(imageType));
			}
		}
		/// <summary>
		/// Saves barcode to a file
		/// </summary>
		/// <param name="fileName">
		/// Name of the destination file
		/// </param>
		/// <param name="imageType">
		/// Image format
		/// </param>
		public void Save(string fileName, ImageType imageType,float xDpi, float yDpi)
		{
			using(Bitmap image=Render())
			{
				// Only the DPI metadata written to the file changes; the pixel size stays the
				// same.
				image.SetResolution(xDpi,yDpi);
				image.Save(fileName, ImageFormatMapper.ToImageFormat(imageType));
			}
		}
		/// <summary>
		/// Saves barcode using a specified stream
		/// </summary>
		/// <param name="stream">System.IO.Stream</param>
		/// <param name="imageType">
		/// Image format
		/// </param>
		public void Save(Stream stream, ImageType imageType)
		{
			using (Bitmap image=Render())
			{
				image.Save(stream,ImageFormatMapper.ToImageFormat(imageType));
			}
		}
		/// <summary>
		/// Saves barcode using a specified stream
		/// </summary>
		/// <param name="stream">System.IO.Stream</param>
		/// <param name="imageType">
		/// Image format
		/// </param>
		public void Save(Stream stream, ImageType imageType,float xDpi, float yDpi)
		{
			using (Bitmap image=Render())
			{
				image.SetResolution(xDpi, yDpi);
				image.Save(stream,ImageFormatMapper.ToImageFormat(imageType));
			}
		}
#endregion
		/// <summary>
		/// A chance to add an checksum to barcode data
		/// </summary>
		/// <param name="number">Number to encode</param>
		protected virtual void CreateBarcodeData(string number)
		{
			// The checksum is computed only when ChecksumAdd is true.
			if(ChecksumAdd)
			{
				AddChecksum();
			}
		}

		/// <summary>
		/// Gets text label
		/// </summary>
		/// <returns>string</returns>
		protected virtual string GetText()
		{
			// Null and empty CustomText both fall back to Number. The checksum is appended only
			// when it is both added and visible: Number "12345" with Checksum "6" gives "123456".
			// A null Checksum appends nothing.
			if(this.CustomText == null || this.CustomText == "")
			{
				if(ChecksumVisible && ChecksumAdd)
				{
					return Number + Checksum;
				}
				return Number;
			}
			return this.CustomText;
		}
#region RotateImage
		/// <summary>
		/// Rotates image using Rotation member
		/// </summary>
		private void _RotateImage(Image image)
		{
			// Degrees0 needs no flip. Other values rely on the enum mapping onto RotateFlipType.
			if(Rotation == RotationType.Degrees0)
			{
				return;
			}
			image.RotateFlip((RotateFlipType)Rotation);
		}

		/// <summary>
		/// Builds the watermark by appending the pieces in reverse array order.
		/// </summary>
		private static string GetWatermarkText()
		{
			string[] licz = {"SOFT", "PLE", "SAM" };
			StringBuilder sb = new StringBuilder(11);
			for(int i = 0; i < licz.Length; i++)
			{
				sb.Append(licz[licz.Length - i -1]);
			}
			return sb.ToString();
		}
		/// <summary>
		/// Рисует строку дл бесплатной версии.
		/// </summary>
		private void _OutputLicensePremium( Graphics g, int posX, int posY )
		{
			// The watermark is drawn only when the license check fails.
			if(!this.License.IsValidL())
			{
				int x		= 0;
				Font font	= null;
				// The font starts at half the barcode height and shrinks 1 px at a time until the
				// text fits within GetWidth(). Height 100 starts at 50 px. If nothing fits down to
				// 1 px, nothing is drawn.
				int height	= this.Height / 2;
				string s	= BaseBarcode.GetWatermarkText();
				int width	= this.GetWidth();
				g.TextRenderingHint	= System.Drawing.Text.TextRenderingHint.AntiAlias;
				SizeF size;
				while(true)
				{
					if(height <= 0)
					{
						if(font != null)
						{
							font.Dispose();
						}
						return;
					}
					font		= new Font(FontFamily.GenericSansSerif, height, System.Drawing.FontStyle.Bold, GraphicsUnit.Pixel);
					size	= g.MeasureString(s,font);
					if(size.Width <= width)
					{
						break;
					}
					height--;
					font.Dispose();					
				}
				// Centred horizontally using integer halving of width: width 200 and text 120 give
				// 40.
				float tPosX		= x +  width / 2 - size.Width / 2;;
				float tPosY		= 0;

				SolidBrush brush= new SolidBrush(System.Drawing.Color.FromArgb(255, 100, 100));
				g.DrawString(s, font, brush, tPosX + posX,tPosY + posY);

				brush.Dispose();
				font.Dispose();	
			}

		}
#endregion

		/// <summary>
		/// Gets one part of specfied lenght from string.
		/// </summary>
		protected static string GetSafeText(string text, int start, int maxLength)
		{
			// Clips instead of throwing: ("ABCDE", 3, 5) gives "DE", and a start past the end
			// gives an empty string. A null text still throws.
			if(start >=  text.Length)
			{
				return string.Empty;
			}
			if(start + maxLength > text.Length)
			{
				return text.Substring(start);
			}
			return text.Substring(start, maxLength);
		}
#region SplitNumber
		/// <summary>
		/// Splits the number using | or ','
		/// </summary>
		/// <param name="number">Number to split</param>
		/// <returns>string[]</returns>
		protected string[] SplitNumber(string number)
		{
			// Both ',' and '|' separate parts: "123,45|6" gives three parts. Adjacent separators
			// yield empty entries.
			return number.Split(',', '|');
		}

		#endregion
		#region MSH
		/// <summary>
		/// Gets folder where license file is stored
		/// </summary>
		/// <returns>string</returns>
		public string GetLicenseFolder()
		{
			return AppDomain.CurrentDomain.BaseDirectory;
		}

		/// <summary>
		/// Method for MSH.Render()
		/// </summary>
		public void SaveDpi(string fileName,ImageType imageType, float xDpi,float yDpi)
		{
			Save(fileName, imageType, xDpi, yDpi);
		}

		/// <summary>
		/// Method for MSH.Render()
		/// </summary>
		public byte[] RenderDpi(ImageType imageType,float xDpi, float yDpi)
		{
			return this.Render(imageType,xDpi,yDpi);
		}

		/// <summary>
		/// Method for MSH.Render() 
		/// </summary>
		public IntPtr RenderHbitmapDpi(float xDpi, float yDpi)
		{
			return RenderHbitmap(xDpi, yDpi);		}
		#endregion
	}
}
