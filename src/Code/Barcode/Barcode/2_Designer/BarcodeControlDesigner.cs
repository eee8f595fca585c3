using System.Windows.Forms.Design; 

namespace Limilabs.Design.Windows
{
    /// <summary>
    /// Designer for BarcodeControl.
    /// </summary>
    public class BarcodeControlDesigner : ControlDesigner
    {
        public BarcodeControlDesigner()
        {
        }

        /// <summary>
        /// Gets the SelectionRules that indicate the movement capabilities of a component.
        /// </summary>
        public override SelectionRules SelectionRules
        {
            get
            {
                SelectionRules rules = SelectionRules.Moveable | SelectionRules.Visible;

                if (Control.Rotation == Limilabs.Barcode.RotationType.Degrees0 ||
					Control.Rotation == Limilabs.Barcode.RotationType.Degrees180)
                {
                    rules = rules | SelectionRules.TopSizeable | SelectionRules.BottomSizeable;
                }
                else
                {
                    rules = rules | SelectionRules.LeftSizeable | SelectionRules.RightSizeable;
                }
                return rules;
            }
        }

        /// <summary>
        /// Gets control.
        /// </summary>
        public Limilabs.Windows.BarcodeControl Control
        {
            get { return (Limilabs.Windows.BarcodeControl)base.Control; }
        }
    }
}
