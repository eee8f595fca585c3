/*
 * Tells the Windows Forms designer how a barcode control may be moved and resized. The control can
 * always be moved, but only one pair of edges can be dragged: top and bottom at 0 or 180 degrees
 * of rotation, left and right otherwise.
 */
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

                // Any other rotation value goes to the else branch, so left and right edges become
                // sizeable instead of top and bottom.
                if (Control.Rotation == Jalmetix.Barcode.RotationType.Degrees0 ||
					Control.Rotation == Jalmetix.Barcode.RotationType.Degrees180)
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
        public Jalmetix.Windows.BarcodeControl Control
        {
            // The cast throws InvalidCastException if this designer is attached to a control of
            // another type.
            get { return (Jalmetix.Windows.BarcodeControl)base.Control; }
        }
    }
}
