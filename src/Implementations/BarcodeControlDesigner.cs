/*
 * Designer for BarcodeControl that offers resize handles only on the side that sets the barcode
 * height, because the other side follows the rendered image.
 */
using System.Windows.Forms.Design;

using Jalmetix.Barcode;
using Jalmetix.Windows;

namespace Jalmetix.Design.Windows
{
	[DoNotObfuscate]
	internal class BarcodeControlDesigner : ControlDesigner
	{
		public new BarcodeControl Control{get{return (BarcodeControl)base.Control;}}
		public override SelectionRules SelectionRules
		{
			get
			{
				// Top and bottom handles at 0 and 180 degrees, left and right at 90 and 270,
				// matching SetHeight.
				SelectionRules rules		= SelectionRules.Visible | SelectionRules.Moveable;
				
				if(this.Control.Rotation == RotationType.Degrees0 || this.Control.Rotation == RotationType.Degrees180)
				{
					rules	|= SelectionRules.TopSizeable | SelectionRules.BottomSizeable;
				}
				else
				{
					rules	|= SelectionRules.RightSizeable | SelectionRules.LeftSizeable;
				}
				return rules;
			}
		}
	}
}
