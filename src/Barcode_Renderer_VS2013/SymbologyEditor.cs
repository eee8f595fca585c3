/*
 * Supplies a property-grid drop-down editor for Symbology values. A static table with one item for
 * each enum member is built once. PaintValue draws an item's icon as a preview. EditValue shows
 * the list and maps the chosen index back to its enum value through the same table.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Jalmetix.Design
{
	[DoNotObfuscate()]
	class SymbologyEditor : UITypeEditor
	{
		public static SymbologyItem[] SymbologyItems;
		
		/// <summary>
		/// Runs once before the type is first used, so every editor instance shares a single item
		/// table.
		/// </summary>
		static SymbologyEditor()
		{
			SymbologyItems = CreateItems();
		}

		private static SymbologyItem[] CreateItems()
		{
			// GetValues returns the values in ascending order, and Symbology runs from 0 to 30
			// without gaps, so an item's index equals its numeric value.
			Array values = Enum.GetValues(typeof(Jalmetix.Barcode.Symbology));
			SymbologyItem[] items = new SymbologyItem[values.Length];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = new SymbologyItem();
				items[i].Symbology = (Jalmetix.Barcode.Symbology)values.GetValue(i);
				items[i].Title = items[i].Symbology.ToString();
				items[i].Caption = "";
				items[i].Icon = new Bitmap(64, 64); // blank placeholder: the symbology pictures are not in the sources
			}
			return items;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			SymbologyItem info = SymbologyItems[SearchIndex((Jalmetix.Barcode.Symbology)e.Value)];

			// The grid's Graphics is saved and restored so the higher smoothing used for the icon
			// does not leak into later drawing.
			System.Drawing.Drawing2D.SmoothingMode currMode = e.Graphics.SmoothingMode;
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			e.Graphics.DrawImage(info.Icon, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
			e.Graphics.SmoothingMode = currMode;

			base.PaintValue (e);
		}


		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			using (SymbologyListBox editorControl = new SymbologyListBox(editorService))
			{
				// Preselects the current value. SearchIndex throws for an integer outside the
				// enum, such as (Symbology)99.
				editorControl.SelectedIndex = SearchIndex((Jalmetix.Barcode.Symbology) value);

				editorService.DropDownControl(editorControl);

				// DropDownControl blocks until the drop-down closes, so the index read here is the
				// user's final choice.
				return SymbologyItems[editorControl.SelectedIndex].Symbology;
			}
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


		/// <summary>
		/// Returning true makes the grid call PaintValue to draw the icon.
		/// </summary>
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{			
			return true;
		}

		/// <summary>
		/// DropDown gives the property an arrow button that opens EditValue.
		/// </summary>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{			
			return UITypeEditorEditStyle.DropDown;
		}

	}
}
