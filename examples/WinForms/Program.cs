/*
 * Builds a window with a barcode control and a property grid bound to it, so grid edits set the
 * control's properties, then runs that window until it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Jalmetix.Windows;

namespace Jalmetix.Examples
{
    /// <summary>
    /// A form holding a BarcodeControl and a PropertyGrid that edits it.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            BarcodeControl barcode = new BarcodeControl();
            barcode.Location = new Point(10, 10);
            barcode.Size = new Size(300, 120);

            PropertyGrid grid = new PropertyGrid();
            // Docked right, the grid fills the form's right edge at 360 pixels wide, while the
            // barcode keeps its fixed spot at the top left.
            grid.Dock = DockStyle.Right;
            grid.Width = 360;
            grid.SelectedObject = barcode;

            Form form = new Form();
            form.Text = "Jalmetix Barcode";
            form.ClientSize = new Size(800, 560);
            form.Controls.Add(barcode);
            form.Controls.Add(grid);
            Application.Run(form);
        }
    }
}
