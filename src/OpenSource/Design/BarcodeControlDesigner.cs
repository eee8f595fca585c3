/*
 * Supplies the design-time preview for BarcodeControl. It copies the control's properties onto a
 * barcode from BarcodeFactory, saves the image to a temporary file, and returns an img tag
 * pointing at that file. One temp path is reused across redraws, with the previous file deleted
 * first. Rendering errors are shown as a red bold message inside a placeholder.
 */
using System;
using System.ComponentModel;
using System.Web.UI.Design;
using System.IO;

namespace Jalmetix.Design.Web
{
    [DoNotObfuscate] 
	internal class BarcodeControlDesigner : System.Web.UI.Design.ControlDesigner
	{
		/// <summary>
		/// The image size comes from the barcode settings, so the designer offers no resize
		/// handles.
		/// </summary>
		public override bool AllowResize 
		{
			get { return false; }
		}

		public override bool DesignTimeHtmlRequiresLoadComplete 
		{
			get{ return true; }
		}

        private string Path = null;

		private void GenerateTmpBarcode(string path)
        {
			Barcode.BaseBarcode bc = Barcode.BarcodeFactory.GetBarcode(Control.Symbology);
			bc.Number = Control.Number;
			bc.ChecksumAdd = Control.ChecksumAdd;
			bc.ChecksumVisible = Control.ChecksumVisible;
			bc.FontHeight = Control.FontHeight;
			bc.LeftQuietZone = Control.LeftQuietZone;
			bc.RightQuietZone = Control.RightQuietZone;
			bc.Rotation = Control.Rotation;
			bc.NarrowBarWidth = Control.NarrowBarWidth;
			bc.SetMarginsAutomatically = Control.SetMarginsAutomatically;
			bc.IsNumberVisible = Control.IsNumberVisible;
			bc.Height = Control.Height;
			bc.ForeColor = Control.ForeColor;
			bc.BackColor = Control.BackColor;
			bc.BarColor = Control.BarColor;
			bc.Ratio = Control.Ratio;
			// Same empty-to-null rule as the HTTP handler uses.
			bc.CustomText = Control.CustomText == "" ? null : Control.CustomText;

			if (bc is Barcode.IBearerBars)
			{
				((Barcode.IBearerBars)bc).BearerBars = Control.BearerBars;
				((Barcode.IBearerBars)bc).BearerBarsSize = Control.BearerBarsSize;
			}

			bc.FontStyle = Control.FontStyle;
			bc.FontName = Control.FontName;
			bc.EAN128IsFNC1OmmitedForFixedLength = Control.EAN128IsFNC1OmmitedForFixedLength;
			bc.Code128SetMode = Control.Code128SetMode;
			// Writes the image to the path, which GetTempFileName has already created as an empty
			// file.
			bc.Save(path, Control.ImageType);
        }

		public override string GetDesignTimeHtml()
		{
			if (Control.Height == 0)
				throw new Exception("Height cannot be 0.");

            // The first redraw gets a new temp file. Later redraws delete the previous image and
            // reuse its name, and switch to a new temp file only if the delete throws.
            if (Path == null)
                Path = System.IO.Path.GetTempFileName();
            else
            {
                try
                {
                    System.IO.File.Delete(Path);
                }
                catch
                {
                    Path = System.IO.Path.GetTempFileName();
                }
            }

            this.GenerateTmpBarcode(Path);

            return "<img src='" + Path + "' />";
        }

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			// Wraps the exception message in a red bold span and passes it to the standard
			// placeholder markup.
			string str = "<span style=\"font-weight:bold; color:Red; \">" + e.Message + "</span>";
			return base.CreatePlaceHolderDesignTimeHtml(str);
		}

		public Jalmetix.Web.BarcodeControl Control
		{
			get
			{
				return (Jalmetix.Web.BarcodeControl)Component;
			}
		}
    }
}
