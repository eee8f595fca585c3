/*
 * An ASP.NET server control that renders an img tag whose src is a Barcode.axd URL carrying all of
 * its barcode settings in the query string, so the image itself is produced when the browser
 * requests that URL. Each setting is a property stored in ViewState, so values survive postbacks,
 * and each getter returns a default when nothing has been stored. Render reads every property and
 * passes it through Append, which URL-encodes it; colors travel as ARGB integers and enums as
 * their names. The query-string keys must stay in step with the keys BarcodeHttpHandler reads.
 */
using System;
using System.Web.UI;
using System.ComponentModel;
using System.Text;
using System.Web;
using Jalmetix.Barcode;
using Jalmetix.Design;

namespace Jalmetix.Web
{
	/// <summary>
	/// ASP.NET Server control that displays barcode.
	/// </summary>
	[DefaultProperty("Number")]
	[ToolboxData("<{0}:BarcodeControl runat=server></{0}:BarcodeControl>")]
	[System.Drawing.ToolboxBitmap(typeof(BaseBarcode), "Icon.bmp")]
	[Designer(typeof(Design.Web.BarcodeControlDesigner))]
	public class BarcodeControl : Control
	{
		#region Properties

		/// <summary>
		/// Backed by its own StateBag created in the constructor rather than by the control's
		/// ViewState, and nothing in this class saves or restores it across postbacks.
		/// </summary>
		private System.Web.UI.AttributeCollection attributes = null;

		/// <summary>
		/// Extra HTML attributes written onto the img tag. Render overwrites src, and fills alt
		/// only when it is absent.
		/// </summary>
		public System.Web.UI.AttributeCollection Attributes
		{
			get
			{
				return attributes;
			}
		}

		[DefaultValue(Symbology.Code128),
		Description("Barcode symbology."),
		Editor(typeof(SymbologyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Symbology Symbology
		{
			get
			{
				// A null entry means the property was never set, so the default is returned; the
				// same pattern holds for the properties below, and the default matches the
				// DefaultValue attribute wherever one is given.
				if (ViewState["symbology"] == null)
					return Symbology.Code128;
				else
					return (Symbology)ViewState["symbology"];
			}
			set
			{
				ViewState["symbology"] = value;
			}
		}

		/// <summary>
		/// This property is valid for Code128 barcode only.
		/// You can specify the set that should be used when using Code128.
		/// </summary>
		[DefaultValue(Code128SetMode.BestFitABC),
		Description("You can specify the set that should be used when using Code128.")]
		public Code128SetMode Code128SetMode
		{
			get
			{
				if (ViewState["code128SetMode"] == null)
					return Code128SetMode.BestFitABC;
				else
					return (Code128SetMode)ViewState["code128SetMode"];
			}
			set
			{
				ViewState["code128SetMode"] = value;
			}
		}

		/// <summary>
		/// This propery is value for EAN128 barcode only.
		/// True if FNC1 control character should be ommited for fixed length fields.
		/// </summary>
		[DefaultValue(false),
		Description("True if FNC1 control character should be ommited for fixed length fields.")]
		public bool EAN128IsFNC1OmmitedForFixedLength
		{
			get
			{
				// The ViewState key is shorter than the property name, and Render sends the value
				// to the handler under that same shortened name.
				if (ViewState["ean128IsFNC1Ommited"] == null)
					return false;
				else
					return (bool)ViewState["ean128IsFNC1Ommited"];
			}
			set
			{
				ViewState["ean128IsFNC1Ommited"] = value;
			}
		}

		[DefaultValue(BearerBarsType.None),
		Description("Bearer bars type.")]
		public BearerBarsType BearerBars
		{
			get
			{
				if (ViewState["bearerBars"] == null)
					return BearerBarsType.None;
				else
					return (BearerBarsType)ViewState["bearerBars"];
			}
			set
			{
				ViewState["bearerBars"] = value;
			}
		}

		/// <summary>
		/// Horizontal resolution in dots per inch.
		/// </summary>
		[DefaultValue(96),
		Description("Horizontal resolution in dots per inch.")]
		public int XDpi
		{
			get
			{
				// Sent to the handler, which passes it to Save as the image's horizontal
				// resolution.
				if (ViewState["xdpi"] == null)
					return 96;
				else
					return (int)ViewState["xdpi"];
			}
			set
			{
				ViewState["xdpi"] = value;
			}
		}

		/// <summary>
		/// Vertical resolution in dots per inch.
		/// </summary>
		[DefaultValue(96),
		Description("Vertical resolution in dots per inch.")]
		public int YDpi
		{
			get
			{
				if (ViewState["ydpi"] == null)
					return 96;
				else
					return (int)ViewState["ydpi"];
			}
			set
			{
				ViewState["ydpi"] = value;
			}
		}

		[DefaultValue(100),
		Description("Barcode height.")]
		public int Height
		{
			get
			{
				if (ViewState["height"] == null)
					return 100;
				else
					return (int)ViewState["height"];
			}
			set
			{
				// Zero and negative values throw before anything is stored, which leaves the
				// previous height in place.
				if (value <= 0)
					throw new Exception("Height must be greater than 0.");
				
				ViewState["height"] = value;
			}
		}

		[DefaultValue(ImageType.Png),
		Description("Barcode image format.")]
		public ImageType ImageType
		{
			get
			{
				if (ViewState["imageType"] == null)
					return ImageType.Png;
				else
					return (ImageType)ViewState["imageType"];
			}
			set
			{
				ViewState["imageType"] = value;
			}
		}

		[DefaultValue(true),
		Description("If true adds checksum character(s).")]
		public bool ChecksumAdd
		{
			get
			{
                if (ViewState["checksumAdd"] == null)
                    return true;
                else
                    return (bool)ViewState["checksumAdd"]; 
			}
			set
			{
				ViewState["checksumAdd"] = value;
			}
		}

		[DefaultValue(true),
		Description("If true checksum character(s) is visible in barcode text.")]
		public bool ChecksumVisible
		{
			get
			{
                if (ViewState["checksumVisible"] == null)
                    return true;
                else
                    return (bool)ViewState["checksumVisible"]; 
			}
			set
			{
				ViewState["checksumVisible"] = value;
			}
		}

		[DefaultValue(""),
		Description("Barcode number. Separate supplement with ',' char.")]
		public string Number
		{
			get
			{
				if (ViewState["Number"] == null)
					return "";
				else
					return (string)ViewState["Number"];
			}
			set
			{
				ViewState["Number"] = value;
			}
		}

		[DefaultValue(.15f),
		Description("Fraction of Height which will be reserved for text label.")]
		public float FontHeight
		{
			get
			{
				// This is a fraction, not a size: with the default Height of 100 and .15, 15 of
				// the height goes to the text label.
				if (ViewState["fontHeight"] == null)
					return .15F;
				else
					return (float)ViewState["fontHeight"];
			}
			set
			{
				ViewState["fontHeight"] = value;
			}
		}

		[DefaultValue(FontStyleType.Regular)]
		public FontStyleType FontStyle
		{
			get
			{
				if (ViewState["fontStyle"] == null)
					return FontStyleType.Regular;
				else
					return (FontStyleType)ViewState["fontStyle"];
			}
			set
			{
				ViewState["fontStyle"] = value;
			}
		}

		[Editor(typeof(System.Drawing.Design.FontNameEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(System.Drawing.FontConverter.FontNameConverter))]
		public string FontName
		{
			get
			{
                // With nothing stored, the name of the platform's generic sans-serif family is
                // looked up at run time instead of using a fixed string.
                if (ViewState["fontName"] == null)
                    return System.Drawing.FontFamily.GenericSansSerif.Name;
                else
                    return (string)ViewState["fontName"];
			}
			set
			{
				ViewState["fontName"] = value;
			}
		}

		[DefaultValue(9),
		Description("Gets or sets quiet zone size. Remember to set SetMarginsAutomatically property to false for a custom quiet zone size.")]
		public int LeftQuietZone
		{
			get
			{
                // The value is passed to the handler as is. How it combines with
                // SetMarginsAutomatically is decided by the barcode class.
                if (ViewState["leftQuietZone"] == null)
				    return 9;
                else
                    return (int)ViewState["leftQuietZone"];
			}
			set
			{
				ViewState["leftQuietZone"] = value;
			}
		}

		[DefaultValue(9),
		Description("Gets or sets quiet zone size. Remember to set SetMarginsAutomatically property to false for a custom quiet zone size.")]
		public int RightQuietZone
		{
			get
			{
                if (ViewState["rightQuietZone"] == null)
				    return 9;
                else
                    return (int)ViewState["rightQuietZone"];
			}
			set
			{
				ViewState["rightQuietZone"] = value;
			}
		}

		[DefaultValue(true),
		Description("If set to true RightQuietZone and LeftQuietZone always uses this.NarrowBarWidth*9.")]
		public bool SetMarginsAutomatically
		{
			get
			{
                if (ViewState["setMarginsAutomatically"] == null)
                    return true;
                else
                    return (bool)ViewState["setMarginsAutomatically"]; 
			}
			set
			{
				ViewState["setMarginsAutomatically"] = value;
			}
		}

		[DefaultValue(""),
		Description("Custom text which will be rendered instead of Number.")]
		public string CustomText
		{
			get
			{
                // An empty string stands for no custom text. Both the handler and the designer
                // turn it into null before assigning CustomText on the barcode.
                if (ViewState["customText"] == null)
					return "";
                else
                    return (string)ViewState["customText"];
			}
			set
			{
				ViewState["customText"] = value;
			}
		}

		[DefaultValue(1),
		Description("Width of the narrow bar in rendered barcode in pixels.")]
		public int NarrowBarWidth
		{
			get
			{
                if (ViewState["narrowBarWidth"] == null)
					return 1;
                else
                    return (int)ViewState["narrowBarWidth"];
			}
			set
			{
				ViewState["narrowBarWidth"] = value;
			}
		}

		[DefaultValue(true),
		Description("")]
		public bool IsNumberVisible
		{
			get
			{
                if (ViewState["isNumberVisible"] == null)
                    return true;
                else
                    return (bool)ViewState["isNumberVisible"];
			}
			set
			{
				ViewState["isNumberVisible"] = value;
			}
		}

		[DefaultValue(RotationType.Degrees0),
		Description("Rotation of the rendered barcode.")]
		public RotationType Rotation
		{
			get
			{
                if (ViewState["rotation"] == null)
                    return RotationType.Degrees0;
                else
                    return (RotationType)ViewState["rotation"];
			}
			set
			{
				ViewState["rotation"] = value;
			}
		}

		[DefaultValue(2),
		Description("Wide/narrow bar ratio.")]
		public int Ratio
		{
			get
			{
                // A wide bar is this many times the narrow bar, so with the defaults
                // (NarrowBarWidth 1, Ratio 2) a wide bar is 2 pixels.
                if (ViewState["ratio"] == null)
                    return 2;
                else
                    return (int)ViewState["ratio"];
			}
			set
			{
				ViewState["ratio"] = value;
			}
		}

		[Category("Appearance"), 
		Description("Back color.")]
		public System.Drawing.Color BackColor
		{
			get
			{
				if (ViewState["backColor"] == null)
					return System.Drawing.Color.White;
				else
					return (System.Drawing.Color)ViewState["backColor"];
			}
			set
			{
				ViewState["backColor"] = value;
			}
		}

		[Category("Appearance"), 
		Description("Text color.")]
		public System.Drawing.Color ForeColor
		{
			get
			{
				if (ViewState["foreColor"] == null)
					return System.Drawing.Color.SteelBlue;
				else
					return (System.Drawing.Color)ViewState["foreColor"];
			}
			set
			{
				ViewState["foreColor"] = value;
			}
		}

		[Category("Appearance"), 
		Description("Bar color.")]
		public System.Drawing.Color BarColor
		{
			get
			{
				if (ViewState["BarColor"] == null)
					return System.Drawing.Color.Black;
				else
					return (System.Drawing.Color)ViewState["BarColor"];
			}
			set
			{
				ViewState["BarColor"] = value;
			}
		}

		[DefaultValue(5),
		Description("Bearer bars size in pixels.")]
		public int BearerBarsSize
		{
			get
			{
                if (ViewState["bearerBarsSize"] == null)
					return 5;
				else
					return (int)ViewState["bearerBarsSize"];
			}
			set
			{
				ViewState["bearerBarsSize"] = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Writes one name=value&amp; pair. The value goes through ToString and Server.UrlEncode,
		/// so spaces, commas and ampersands in Number or CustomText stay inside their own pair. A
		/// null value is left out entirely. HttpContext.Current must be available, so this only
		/// works during a request. The last pair also ends in '&amp;', which leaves an empty
		/// trailing segment.
		/// </summary>
		private void Append(StringBuilder sb, string name, object value)
		{
			if (value != null)
			{
				sb.Append(name);
				sb.Append('=');
				sb.Append(HttpContext.Current.Server.UrlEncode(value.ToString()));
				sb.Append('&');
			}
		}

		protected override void Render(HtmlTextWriter output)
		{
            // Don't render
			if (!Visible)
            {
				// An invisible control still calls the base Render, which renders any child
				// controls, but it emits no img tag.
				base.Render (output);
                return;
            }

			// render image
			string tagName = "img";
			// WriteBeginTag leaves the tag open, so the id and the collected attributes can be
			// written before the closing '>' further down.
			output.WriteBeginTag (tagName);
			output.WriteAttribute("id", ClientID);
			// This is a relative URL, so the browser resolves Barcode.axd against the current
			// page's folder. With the defaults, the query string starts with
			// number=123456789012&symbology=Code128&checksumAdd=True&...
			StringBuilder sb = new StringBuilder("Barcode.axd?");
			Append(sb, "number", Number);
			Append(sb, "symbology", Symbology); 
			Append(sb, "checksumAdd", ChecksumAdd);
			Append(sb, "checksumVisible", ChecksumVisible);
			Append(sb, "fontHeight", FontHeight);
			Append(sb, "leftQuietZone", LeftQuietZone);
			Append(sb, "rightQuietZone", RightQuietZone);
			Append(sb, "rotation", Rotation);
			Append(sb, "narrowBarWidth", NarrowBarWidth);
			Append(sb, "setMarginsAutomatically", SetMarginsAutomatically);
			Append(sb, "isNumberVisible", IsNumberVisible);
			Append(sb, "customText", CustomText);
			Append(sb, "height", Height);
			Append(sb, "imageType", ImageType);	
			Append(sb, "xDpi", XDpi);
			Append(sb, "yDpi", YDpi);
			// Colors are sent as ToArgb integers. For example, Black is sent as -16777216
			// (0xFF000000 read as a signed int), and the handler rebuilds it with Color.FromArgb,
			// so the shade is kept but the color's name is not.
			Append(sb, "BarColor", BarColor.ToArgb());
			Append(sb, "foreColor", ForeColor.ToArgb());
			Append(sb, "backColor", BackColor.ToArgb());
			Append(sb, "ratio", Ratio);
			Append(sb, "bearerBars", BearerBars);
			Append(sb, "bearerBarsSize", BearerBarsSize); 
			Append(sb, "fontName", FontName);
			Append(sb, "fontStyle", FontStyle);
			Append(sb, "ean128IsFNC1Ommited", EAN128IsFNC1OmmitedForFixedLength);
			Append(sb, "code128SetMode", Code128SetMode);
			// src is rebuilt on every render and replaces any value a page placed in Attributes.
			Attributes["src"] = sb.ToString();
			// alt falls back to the barcode number only when the page has not supplied its own.
			if (Attributes["alt"] == null)
				Attributes["alt"] = Number;
			Attributes.Render(output);
			// Closes the begin tag. The img then gets an explicit end tag instead of being
			// self-closed.
			output.Write('>');
			output.WriteEndTag(tagName);
		}

		public BarcodeControl ()
		{
			// ignoreCase is true, so "SRC" and "src" name the same attribute.
			attributes = new System.Web.UI.AttributeCollection(new StateBag(true));
			// A twelve-digit sample, so the default Code128 symbology has something to draw before
			// a page sets Number.
			Number = "123456789012";
		}
		#endregion
	}
}
