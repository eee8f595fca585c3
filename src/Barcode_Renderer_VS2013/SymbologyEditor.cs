using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Jalmetix.Design
{
	[DoNotObfuscate()]
	partial class SymbologyEditor : UITypeEditor
	{
		public static SymbologyItem[] SymbologyItems;
		
		static SymbologyEditor()
		{
			SymbologyItems = CreateItems();
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			SymbologyItem info = SymbologyItems[SearchIndex((Jalmetix.Barcode.Symbology)e.Value)];

			System.Drawing.Drawing2D.SmoothingMode currMode = e.Graphics.SmoothingMode;
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			e.Graphics.DrawImage(info.Image, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
			e.Graphics.SmoothingMode = currMode;

			base.PaintValue (e);
		}


		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			SymbologyEditorControl editorControl = new SymbologyEditorControl(editorService);
			editorControl.SelectedIndex = SearchIndex((Jalmetix.Barcode.Symbology) value);

			editorService.DropDownControl(editorControl);

			return SymbologyItems[editorControl.SelectedIndex].Symbology;
		}


		private int SearchIndex(Jalmetix.Barcode.Symbology symbology)
		{
			for (int i = 0; i < SymbologyItems.Length; i++)
			{
				if (SymbologyItems[i].Symbology == symbology)
					return i;
			}
			throw new Exception("Symbology not found: " + symbology.ToString());
		}


		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{			
			return true;
		}

		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{			
			return UITypeEditorEditStyle.DropDown;
		}

	}
}
