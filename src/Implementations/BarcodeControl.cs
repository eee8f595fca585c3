/*
 * Hosts a barcode in a Windows Forms control. Each property setter stores its value and calls
 * UpdateImage, which copies every setting onto a BaseBarcode from BarcodeFactory, renders it into
 * a cached bitmap and repaints. Depending on Rotation, one side of the control sets the barcode
 * height and the other side is resized to fit the rendered image. BeginInit and EndInit hold back
 * these updates and then run one. Render and Save ignore the cached bitmap and render again, using
 * XDpi and YDpi as the resolution.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;

using Jalmetix.Barcode;
using Jalmetix.Design.Windows;

namespace Jalmetix.Windows
{
	/// <summary>
	/// Barcode component for Windows Forms applications.
	/// </summary>
	[ToolboxBitmap(typeof(BaseBarcode),"Icon.bmp"), Designer(typeof(BarcodeControlDesigner)), DefaultProperty("Number")]
	public class BarcodeControl : Control, ISupportInitialize
	{
		#region Private Fields

		/// <summary>
		/// While true, UpdateImage returns at once; EndInit clears it and then runs a single update
		/// with all properties in place.
		/// </summary>
		private bool _isInit	= false;
		/// <summary>
		/// SetWidth clears this while it resizes the control, so the OnSizeChanged that follows
		/// does not start UpdateImage again.
		/// </summary>
		private bool _drawing	= true;

		/// <summary>
		/// The Symbology setter sets this to null and UpdateImage asks the factory for a new one.
		/// If Symbology is set between BeginInit and EndInit, it stays null until EndInit, and
		/// GetBarcode returns null until then.
		/// </summary>
		private BaseBarcode _barcode = BarcodeFactory.GetBarcode(Symbology.Code128);
		/// <summary>
		/// Holds the bitmap that OnPaint draws; it is disposed before each replacement and is null
		/// when the barcode height is zero.
		/// </summary>
		private Bitmap	_image	= null;		

		#endregion
		#region Symbology properties

			#region Symbology

				private Symbology	_Symbology				= Symbology.Code128;
				/// <summary>
				/// Dropping the old barcode object makes UpdateImage get one of the new symbology
				/// and copy all settings onto it again.
				/// </summary>
				[Description("Barcode symbology."), Editor("Jalmetix.Design.SymbologyEditor,Barcode", typeof(UITypeEditor)), DefaultValue(Symbology.Code128)]
				public Jalmetix.Barcode.Symbology Symbology{get{return _Symbology;}set{_Symbology = value; _barcode = null; UpdateImage();}}
			#endregion

			#region ChecksumAdd

				private bool _ChecksumAdd				= true;
				[Description("If true adds checksum character(s)."), DefaultValue(true)]
				public bool ChecksumAdd 				{get{return _ChecksumAdd;}set{_ChecksumAdd = value; UpdateImage();}}

			#endregion

			#region ChecksumVisible

				private bool _ChecksumVisible				= true;
				[Description("If true checksum character(s) is visible in barcode text."), DefaultValue(true)]
				public bool ChecksumVisible 				{get{return _ChecksumVisible;}set{_ChecksumVisible = value; UpdateImage();}}

			#endregion

			#region Number

				/// <summary>
				/// BaseBarcode.Number throws ArgumentNullException for null. The copy happens
				/// before the rendering try block, so the exception reaches the caller of this
				/// setter instead of being drawn in the control.
				/// </summary>
				private string _Number					= "123456789012";
				[Description("Barcode number. Separate supplement with ',' char."), DefaultValue("")]
				public string Number					{get{return _Number;}set{_Number = value; UpdateImage();}}

			#endregion

		#endregion

		#region Loook'n'feel properties

			#region FontHeight

				/// <summary>
				/// Sets the share of the barcode height used by the label: with Height 100 and
				/// 0.15, the label gets (int)(100*0.15) = 15 pixels and the bars get 85. The
				/// barcode throws ArgumentException unless the value lies strictly between 0 and 1.
				/// </summary>
				private float _FontHeight				= 0.15f;
				[Description("Fraction of Height which will be reserved for text label."), DefaultValue(0.15f)]
				public float FontHeight					{get{return _FontHeight;}set{_FontHeight = value; UpdateImage();}}

			#endregion

			#region FontStyle

				private FontStyleType _FontStyle				= FontStyleType.Regular;
				[DefaultValue(FontStyleType.Regular)]
				public FontStyleType FontStyle					{get{return _FontStyle;}set{_FontStyle = value; UpdateImage();}}

			#endregion

			#region FontName

				private string _FontName				= FontFamily.GenericSansSerif.Name;
				[Editor(typeof(FontNameEditor), typeof(UITypeEditor))]
				[TypeConverter("System.Drawing.FontConverter+FontNameConverter, System.Drawing")]
				public string FontName					{get{return _FontName;}set{_FontName = value; UpdateImage();}}

			#endregion

			#region LeftQuietZone

				/// <summary>
				/// Takes effect only when SetMarginsAutomatically is false; otherwise the barcode
				/// uses NarrowBarWidth * 9, which equals 9 at the default width of 1. The barcode
				/// setter rejects negative values.
				/// </summary>
				private int _LeftQuietZone				= 9;
				[Description("Gets or sets quiet zone size. Remember to set SetMarginsAutomatically property to false for a custom quiet zone size."), DefaultValue(9)]
				public int LeftQuietZone				{get{return _LeftQuietZone;}set{_LeftQuietZone = value; UpdateImage();}}

			#endregion

			#region RightQuietZone

				private int _RightQuietZone				= 9;
				[Description("Gets or sets quiet zone size. Remember to set SetMarginsAutomatically property to false for a custom quiet zone size."), DefaultValue(9)]
				public int RightQuietZone				{get{return _RightQuietZone;}set{_RightQuietZone = value; UpdateImage();}}

			#endregion

			#region SetMarginsAutomatically

				private bool _SetMarginsAutomatically		= true;
				[Description("If set to true RightQuietZone and LeftQuietZone always uses this.NarrowBarWidth*9."), DefaultValue(true)]
				public bool SetMarginsAutomatically		{get{return _SetMarginsAutomatically;}set{_SetMarginsAutomatically = value; UpdateImage();}}

			#endregion

			#region Home brewed properties

				#region CustomText

					/// <summary>
					/// An empty string is passed on as null, so the label falls back to Number,
					/// with the checksum appended when ChecksumAdd and ChecksumVisible are both
					/// true.
					/// </summary>
					private string _CustomText				= null;
					[Description("Custom text which will be rendered instead of Number."), DefaultValue(null)]
					public string CustomText				{get{return _CustomText;}set{_CustomText = value; UpdateImage();}}

				#endregion

			#endregion

		#endregion

		#region Appearance properties

			#region NarrowBarWidth

				private int _NarrowBarWidth				= 1;
				[Description("Width of the narrow bar in rendered barcode in pixels."), DefaultValue(1)]
				public int NarrowBarWidth				{get{return _NarrowBarWidth;}set{_NarrowBarWidth = value; UpdateImage();}}

			#endregion

			#region WideBarWidth

				private int _WideBarWidth				= 1;
				[Description("Width of the wide bar in rendered barcode in pixels."), DefaultValue(1)]
				public int WideBarWidth					{get{return _WideBarWidth;}set{_WideBarWidth = value; UpdateImage();}}

			#endregion

			#region Ratio

				private int _Ratio						= 2;
				[Description("Wide/narrow bar ratio."), DefaultValue(2)]
				public int Ratio						{get{return _Ratio;}set{_Ratio = value; UpdateImage();}}

			#endregion

			#region IsNumberVisible

				private bool _IsNumberVisible			= true;
				[Description("True if text should be visible in rendered barcode."), DefaultValue(true)]
				public bool IsNumberVisible				{get{return _IsNumberVisible;}set{_IsNumberVisible = value; UpdateImage();}}

			#endregion

			#region Rotation

				/// <summary>
				/// Also decides which control side feeds the barcode height (SetHeight) and which
				/// side is resized from the image (SetWidth).
				/// </summary>
				private RotationType _Rotation;
				[Description("Rotation of the rendered barcode."), DefaultValue(RotationType.Degrees0)]
				public RotationType Rotation			{get{return _Rotation;}set{_Rotation = value; UpdateImage();}}

			#endregion

			#region XDpi

				/// <summary>
				/// Applied only as bitmap resolution in Render and Save; the on-screen image is
				/// rendered without it.
				/// </summary>
				private int _XDpi						= 96;
				[Description("Horizontal resolution in dots per inch."), DefaultValue(96)]
				public int XDpi							{get{return _XDpi;}set{_XDpi = value; UpdateImage();}}

			#endregion
			#region YDpi

				private int _YDpi						= 96;
				[Description("Vertical resolution in dots per inch."), DefaultValue(96)]
				public int YDpi							{get{return _YDpi;}set{_YDpi = value; UpdateImage();}}

			#endregion

			#region BearerBars

				private BearerBarsType _BearerBars;
				[Description("Bearer bars type."), DefaultValue(BearerBarsType.None)]
				public BearerBarsType BearerBars						{get{return _BearerBars;}set{_BearerBars = value; UpdateImage();}}

			#endregion

			#region BearerBarsSize

				private int _BearerBarsSize				= 5;
				[Description("Bearer bars size in pixels."), DefaultValue(5)]
				public int BearerBarsSize				{get{return _BearerBarsSize;}set{_BearerBarsSize=value; UpdateImage();}}
			#endregion

			#region BarColor

				private Color _BarColor				= Color.Black;
				[Description("Bar color."), Category("Appearance")]
				public Color BarColor					{get{return _BarColor;}set{_BarColor = value; UpdateImage();}}

			#endregion
			#region ForeColor

				[Description("Text color."), Category("Appearance")]
				public override Color ForeColor					{get{return base.ForeColor;}set{base.ForeColor = value; UpdateImage();}}

			#endregion
			#region BackColor

				[Category("Appearance"), Description("Back color.")]
				public override Color BackColor						{get{return base.BackColor;}set{base.BackColor = value; UpdateImage();}}

			#endregion

		#endregion

		#region Code 128 && EAN128 properties

			#region EAN128IsFNC1OmmitedForFixedLength

				private bool _EAN128IsFNC1OmmitedForFixedLength				= false;
				[Description("True if FNC1 control character should be ommited for fixed length fields."), DefaultValue(false)]
				public bool EAN128IsFNC1OmmitedForFixedLength					{get{return _EAN128IsFNC1OmmitedForFixedLength;}set{_EAN128IsFNC1OmmitedForFixedLength = value; UpdateImage();}}

			#endregion

			#region code128SetMode

				private Code128SetMode _code128SetMode				= Code128SetMode.BestFitABC;
				[Description("You can specify the set that should be used when using Code128."), DefaultValue(Code128SetMode.BestFitABC)]
				public Code128SetMode Code128SetMode					{get{return _code128SetMode;} set{_code128SetMode = value;UpdateImage();}}
			#endregion

		#endregion

		/// <summary>
		/// Inside this class these private members take the place of the Control members with the
		/// same names; Text here always yields an empty string.
		/// </summary>
		[Browsable(false)]
		private string Text				{get{return "";}}
		[Browsable(false)]
		private Font Font					{get{return base.Font;}}
		[Browsable(false)]
		private Image BackgroundImage		{get{return base.BackgroundImage;}}
		[Browsable(false)]
		private RightToLeft RightToLeft	{get{return base.RightToLeft;}}

		#region GetBarcode
		public BaseBarcode GetBarcode()
		{
			return _barcode;		}
		#endregion
		#region Render
		/// <summary>
		/// Renders a new bitmap with XDpi and YDpi as its resolution instead of returning the
		/// cached one; the caller must dispose it.
		/// </summary>
		public Bitmap Render()
		{
			return _barcode.Render(this.XDpi,this.YDpi);
		}
		#endregion
		#region Render(Graphics graphics, int x, int y)
		/// <summary>
		/// Draws through the barcode's rotation transform and then resets the graphics transform,
		/// so any transform the caller had set is cleared.
		/// </summary>
		public void Render(Graphics graphics,int x, int y)
		{
			_barcode.Render(graphics,x,y);
		}
		#endregion
		#region Save
		public void Save(string fileName, ImageType imageType)
		{
			_barcode.Save(fileName, imageType,this.XDpi,this.YDpi);		}
		#endregion
		#region Save
		public void Save(Stream stream, ImageType imageType)
		{
			_barcode.Save(stream, imageType,this.XDpi,this.YDpi);
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Inicjalizuje nowe wystąpienie klasy <see cref="Jalmetix.Windows.BarcodeControl"/>.
		/// </summary>
		public BarcodeControl()
		{
			// Set through base so the overridden setters do not call UpdateImage during
			// construction; the values match BaseBarcode's own color defaults.
			base.ForeColor = Color.SteelBlue;
			base.BackColor = Color.White;
			// Allows a transparent BackColor, which Control otherwise rejects.
			base.SetStyle(ControlStyles.SupportsTransparentBackColor, true);		}
		#endregion
		#region UpdateImage
		/// <summary>
		/// Settings are copied before SetHeight and Render because the barcode lays itself out from
		/// them only when it renders.
		/// </summary>
		private void UpdateImage()
		{
			if(_isInit)
			{
				return;
			}
			if(_barcode == null)
			{
				_barcode = BarcodeFactory.GetBarcode(Symbology);
			}

			_barcode.Number		= Number;
			_barcode.ChecksumAdd = ChecksumAdd;
			_barcode.ChecksumVisible = ChecksumVisible;

			_barcode.FontHeight		= FontHeight;
			_barcode.LeftQuietZone	= LeftQuietZone;
			_barcode.RightQuietZone	= RightQuietZone;
			_barcode.Rotation		= Rotation;
			_barcode.NarrowBarWidth	= NarrowBarWidth;
			_barcode.SetMarginsAutomatically = this.SetMarginsAutomatically;
			_barcode.IsNumberVisible= IsNumberVisible;
			_barcode.CustomText		= CustomText != "" ? CustomText : null;

			_barcode.BackColor		= BackColor;
			_barcode.ForeColor		= ForeColor;
			_barcode.BarColor		= BarColor;
			_barcode.Ratio			= Ratio;
			_barcode.FontName		= FontName;
			_barcode.FontStyle		= FontStyle;


			_barcode.EAN128IsFNC1OmmitedForFixedLength		= EAN128IsFNC1OmmitedForFixedLength;
			_barcode.Code128SetMode				= Code128SetMode;

			if(_barcode is IBearerBars)
			{
				((IBearerBars)_barcode).BearerBars = BearerBars;
				((IBearerBars)_barcode).BearerBarsSize = BearerBarsSize;
			}
			
			// Must run before Render. The barcode height comes from the control's Height, or from
			// its Width at 90 and 270 degrees, because after rotation that side holds the bars'
			// length.
			SetHeight();
			
			// A zero height gives no image and no repaint request, so OnPaint draws nothing.
			if(_barcode.Height == 0)
			{
				if (_image != null)
				{
					_image.Dispose();
				}
				_image = null;
				return;
			}

			if (_image != null)
			{
				_image.Dispose();
			}

			try
			{
				_image = _barcode.Render();
				SetWidth();
			}
			catch(Exception ex)
			{
				// Shows the exception message in red inside a black border at the control's
				// current size; SetWidth is skipped, so the size stays unchanged.
				_image = new Bitmap(Width,Height);

				using(Graphics g = Graphics.FromImage(_image))
				{
					using(Font font = new Font(FontFamily.GenericSansSerif, 12 ))
					{
						g.DrawString(ex.Message, font,Brushes.Red,new RectangleF(0,0,Width -1, Height - 1));
					}
					g.DrawRectangle(Pens.Black, new Rectangle(0,0,this.Width - 1,this.Height - 1));
				}
			}
			Invalidate();
		}
		#endregion

		#region UpdateMeasures
		/// <summary>
		/// Fits the other control side to the image: the width at 0 and 180 degrees, the height at
		/// 90 and 270, where the image height equals the unrotated barcode width including quiet
		/// zones.
		/// </summary>
		private void SetWidth()
		{
			_drawing = false;
			if (Rotation == RotationType.Degrees0 || Rotation == RotationType.Degrees180)
			{
				Width = _image.Width;
			}
			else
			{
				Height = _image.Height;
			}
			_drawing = true;
								}
		#endregion

		private void SetHeight()
		{
			if (Rotation == RotationType.Degrees0 || Rotation == RotationType.Degrees180)
			{
				_barcode.Height = Height;
			}
			else
			{
				_barcode.Height = Width;
			}
		}
		#region OnSizeChanged
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			if(_drawing)
			{
				// Keeps the barcode height in step with the control; skipped for the resize that
				// SetWidth makes itself.
				UpdateImage();
			}
		}
		#endregion
		#region OnPaint
		protected override void OnPaint(PaintEventArgs e)
		{
			if (_image != null)
			{
				// The image is drawn before base.OnPaint, so Paint event handlers draw over the
				// barcode.
				e.Graphics.DrawImage(_image, 0,0);
			}
			base.OnPaint (e);
		}
		#endregion
		#region ISupportInitialize Members
		/// <summary>
		/// Metoda Begins the init.
		/// </summary>
		public void BeginInit()
		{
			_isInit = true;
		}
		/// <summary>
		/// Metoda Ends the init.
		/// </summary>
		public void EndInit()
		{
			// Only acts after BeginInit; an unmatched EndInit renders nothing.
			if(_isInit)
			{
			_isInit = false;
			UpdateImage();
		}
		}
		#endregion
	}	
}
