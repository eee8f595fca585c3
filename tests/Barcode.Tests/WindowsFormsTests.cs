using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Jalmetix.Barcode;
using Jalmetix.Windows;
using Xunit;
using ZXing;

namespace Barcode.Tests
{
    /// <summary>
    /// The Windows Forms BarcodeControl on a form, its designers and the SymbologyEditor (needs a display: xvfb-run).
    /// </summary>
    public class WindowsFormsTests
    {
        /// <summary>
        /// Paints the control through DrawToBitmap, so the result doesn't depend on the window
        /// being on screen or on top. The caller disposes the bitmap.
        /// </summary>
        static Bitmap Shown(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
            return bitmap;
        }

        [Fact]
        public void ControlOnAFormShowsItsBarcode()
        {
            using (Form form = new Form())
            {
                BarcodeControl control = new BarcodeControl();
                // A width of 50 is too narrow for EAN-13. The assertions below expect the control
                // to take the barcode's own width and keep the height of 120.
                control.Size = new Size(50, 120);
                form.Controls.Add(control);
                form.Show();
                control.Symbology = Symbology.EAN13;
                control.Number = "590123412345";

                Assert.Equal(control.GetBarcode().GetWidth(), control.Width);
                Assert.Equal(120, control.GetBarcode().Height);
                using (Bitmap bitmap = Shown(control))
                {
                    // The control appends the check digit to the 12 digits it was given, which
                    // makes 13.
                    Assert.Equal("5901234123457", Render.Text(bitmap, BarcodeFormat.EAN_13));
                }

                control.Symbology = Symbology.Code39;
                control.Number = "ABC";
                // The bar width changes the barcode's width, so the width check is repeated after
                // this line.
                control.NarrowBarWidth = 2;
                Assert.IsType<Barcode39>(control.GetBarcode());
                Assert.Equal(control.GetBarcode().GetWidth(), control.Width);
                using (Bitmap bitmap = Shown(control))
                {
                    // The reader treats the last Code 39 character as a check digit and strips it.
                    // "ABC" therefore reads back only if the control added that digit.
                    Assert.Equal("ABC", Render.Text(bitmap, BarcodeFormat.CODE_39, o => o.AssumeCode39CheckDigit = true));
                }

                int width = control.Width;
                // A quarter turn swaps the axes. The old width becomes the height, and the
                // barcode's own width stays the same.
                control.Rotation = RotationType.Degrees90;
                Assert.Equal(width, control.Height);
                Assert.Equal(width, control.GetBarcode().GetWidth());

                control.Rotation = RotationType.Degrees0;
                control.Size = new Size(200, 100);
                // Code 39 has no lower-case letters. The assertions expect red pixels on the
                // control and nothing readable as Code 39.
                control.Number = "abc";
                using (Bitmap bitmap = Shown(control))
                {
                    Assert.True(Render.RedPixels(bitmap) > 20);
                    Assert.Null(Render.Read(bitmap, BarcodeFormat.CODE_39));
                }
            }
        }

        [Fact]
        public void RenderAndSaveUseTheControlsDpi()
        {
            BarcodeControl control = new BarcodeControl();
            // Between BeginInit and EndInit, property changes must not resize the control, so the
            // width stays 10 until EndInit.
            control.BeginInit();
            control.Size = new Size(10, 80);
            control.Symbology = Symbology.Code128;
            control.Number = "Deferred";
            control.XDpi = 300;
            control.YDpi = 150;
            Assert.Equal(10, control.Width);
            control.EndInit();
            Assert.Equal(control.GetBarcode().GetWidth(), control.Width);

            // Render must carry XDpi and YDpi into the bitmap's resolution.
            using (Bitmap bitmap = control.Render())
            {
                Assert.Equal(300, bitmap.HorizontalResolution);
                Assert.Equal(150, bitmap.VerticalResolution);
                Assert.Equal("Deferred", Render.Text(bitmap, BarcodeFormat.CODE_128));
            }
            using (MemoryStream stream = new MemoryStream())
            {
                control.Save(stream, ImageType.Png);
                // Rewinds the stream, because Save leaves its position at the end.
                stream.Position = 0;
                using (Bitmap bitmap = new Bitmap(stream))
                {
                    Assert.Equal("Deferred", Render.Text(bitmap, BarcodeFormat.CODE_128));
                }
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DesignersSelectionRulesFollowRotation(bool otherVersion)
        {
            // AddAttributes registers the other designer for BarcodeControl across the whole
            // process. The finally block removes it so later tests get the default designer.
            TypeDescriptionProvider provider = null;
            if (otherVersion)
            {
                provider = TypeDescriptor.AddAttributes(typeof(BarcodeControl), new DesignerAttribute(typeof(Limilabs.Design.Windows.BarcodeControlDesigner)));
            }
            try
            {
                using (DesignSurface surface = new DesignSurface(typeof(Form)))
                {
                    IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                    BarcodeControl control = (BarcodeControl)host.CreateComponent(typeof(BarcodeControl));
                    ((Form)host.RootComponent).Controls.Add(control);
                    ControlDesigner designer = (ControlDesigner)host.GetDesigner(control);
                    Assert.Equal(otherVersion ? "Limilabs.Design.Windows.BarcodeControlDesigner" : "Jalmetix.Design.Windows.BarcodeControlDesigner", designer.GetType().FullName);

                    SelectionRules vertical = SelectionRules.TopSizeable | SelectionRules.BottomSizeable;
                    SelectionRules horizontal = SelectionRules.LeftSizeable | SelectionRules.RightSizeable;
                    // At 0 and 180 degrees, only the top and bottom edges can be dragged, because
                    // the width follows the barcode. At 270 degrees the axes swap, so only the
                    // left and right edges can.
                    Assert.Equal(SelectionRules.Visible | SelectionRules.Moveable | vertical, designer.SelectionRules);
                    control.Rotation = RotationType.Degrees270;
                    Assert.Equal(SelectionRules.Visible | SelectionRules.Moveable | horizontal, designer.SelectionRules);
                    control.Rotation = RotationType.Degrees180;
                    Assert.Equal(SelectionRules.Visible | SelectionRules.Moveable | vertical, designer.SelectionRules);
                }
            }
            finally
            {
                if (provider != null) TypeDescriptor.RemoveProvider(provider, typeof(BarcodeControl));
            }
        }

        /// <summary>Stands where the PropertyGrid's drop-down is: shows the control and picks an item as a click does.</summary>
        class DropDown : IWindowsFormsEditorService, IServiceProvider, ITypeDescriptorContext
        {
            /// <summary>
            /// Index of the item to select. The test passes an enum value here, so the list order
            /// must match the order of the Symbology values.
            /// </summary>
            public int Pick;
            public bool Closed;
            public ListBox List;

            public void DropDownControl(Control control)
            {
                List = (ListBox)control;
                List.SelectedIndex = Pick;
                // OnClick is protected and is invoked through reflection. A click is how the
                // editor takes the choice and closes the drop-down.
                List.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(List, new object[] { EventArgs.Empty });
            }
            public void CloseDropDown() { Closed = true; }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.None; }
            /// <summary>
            /// Serves only the editor service; every other request gets null.
            /// </summary>
            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
            public IContainer Container { get { return null; } }
            public object Instance { get; set; }
            public PropertyDescriptor PropertyDescriptor { get; set; }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
        }

        [Fact]
        public void SymbologyEditorDropsDownTheListAndSetsTheSymbology()
        {
            using (Form form = new Form())
            {
                BarcodeControl control = new BarcodeControl();
                PropertyGrid grid = new PropertyGrid();
                grid.SelectedObject = control;
                form.Controls.Add(grid);
                form.Show();

                PropertyDescriptor property = TypeDescriptor.GetProperties(control)["Symbology"];
                UITypeEditor editor = (UITypeEditor)property.GetEditor(typeof(UITypeEditor));
                Assert.Equal("Jalmetix.Design.SymbologyEditor", editor.GetType().FullName);
                // The context is null here, so the editor must not depend on one.
                Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(null));

                DropDown dropDown = new DropDown { Pick = (int)Symbology.Code39, Instance = control, PropertyDescriptor = property };
                object value = editor.EditValue(dropDown, dropDown, control.Symbology);
                Assert.Equal(Enum.GetValues(typeof(Symbology)).Length, dropDown.List.Items.Count);
                Assert.True(dropDown.Closed);
                Assert.Equal(Symbology.Code39, value);

                // EditValue only returns the choice. Setting it through the descriptor is what
                // applies it to the control.
                property.SetValue(control, value);
                Assert.Equal(Symbology.Code39, control.Symbology);
                Assert.IsType<Barcode39>(control.GetBarcode());

                using (Bitmap bitmap = new Bitmap(20, 20))
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    Assert.True(editor.GetPaintValueSupported(dropDown));
                    // This only checks that painting a preview of a value other than the current
                    // one doesn't throw.
                    editor.PaintValue(new PaintValueEventArgs(dropDown, Symbology.EAN13, g, new Rectangle(0, 0, 20, 20)));
                }
            }
        }
    }
}
