using System.Drawing;
using System.Linq;
using Jalmetix.Barcode;
using Jalmetix.License;
using Xunit;
using ZXing;

namespace Barcode.Tests
{
    /// <summary>
    /// The rendering options of BaseBarcode and SimpleBarcode, and the licence watermark.
    /// </summary>
    public class OptionsTests
    {
        /// <summary>
        /// Code 39 with "ABC". Reads tell ZXing to expect a check character, which it strips from
        /// the text.
        /// </summary>
        static BaseBarcode Code39(string number = "ABC")
        {
            BaseBarcode barcode = BarcodeFactory.GetBarcode(Symbology.Code39);
            barcode.Number = number;
            return barcode;
        }

        [Theory]
        [InlineData(RotationType.Degrees90)]
        [InlineData(RotationType.Degrees180)]
        public void RotationTurnsTheImage(RotationType rotation)
        {
            BaseBarcode barcode = Code39();
            int width;
            using (Bitmap plain = barcode.Render()) width = plain.Width;
            barcode.Rotation = rotation;
            using (Bitmap bitmap = barcode.Render())
            {
                // A quarter turn swaps width and height. 180° keeps them.
                bool quarter = rotation != RotationType.Degrees180;
                Assert.Equal(quarter ? 100 : width, bitmap.Width);
                Assert.Equal(quarter ? width : 100, bitmap.Height);
                // The text must still read after turning. Render.Read sets TryHarder.
                Assert.Equal("ABC", Render.Text(bitmap, BarcodeFormat.CODE_39, o => o.AssumeCode39CheckDigit = true));
            }
        }

        [Theory]
        [InlineData(BearerBarsType.None)]
        [InlineData(BearerBarsType.Horizontal)]
        [InlineData(BearerBarsType.Full)]
        public void BearerBarsFrameTheBars(BearerBarsType type)
        {
            BaseBarcode barcode = Code39();
            ((IBearerBars)barcode).BearerBars = type;
            ((IBearerBars)barcode).BearerBarsSize = 4;
            using (Bitmap bitmap = barcode.Render())
            {
                // The bars end at row 85 of the 100 px image, so row 83 lies inside a 4 px bottom
                // bearer bar.
                int bottom = 85 - 2;
                // Every column of the row must be ink, so the gaps between bars alone cannot pass.
                bool horizontal = Enumerable.Range(0, bitmap.Width).All(x => Render.IsBar(bitmap, x, bottom));
                // Columns 2 and Width - 2 are in the quiet zones. Only vertical bearer bars put
                // ink there.
                bool sides = Render.IsBar(bitmap, 2, 70) && Render.IsBar(bitmap, bitmap.Width - 2, 70);
                Assert.Equal(type != BearerBarsType.None, horizontal);
                Assert.Equal(type == BearerBarsType.Full, sides);
            }
        }

        [Fact]
        public void QuietZonesAreAutomaticOrAsSet()
        {
            BaseBarcode barcode = Code39();
            barcode.NarrowBarWidth = 2;
            barcode.Ratio = 3;
            int bars;
            using (Bitmap bitmap = barcode.Render())
            {
                // With a narrow bar of 2 and a ratio of 3, the automatic quiet zone puts the first
                // bar at x = 18 and leaves runs of exactly 2 and 6 px.
                Assert.Equal(18, Render.BarColumns(bitmap, 80).First());
                Assert.Equal(new[] { 2, 6 }, Render.Runs(bitmap, 80).Distinct().OrderBy(r => r));
                // Width of the bars alone, taking 18 px from each side.
                bars = bitmap.Width - 36;
            }
            // Automatic margins must be off for LeftQuietZone and RightQuietZone to apply.
            barcode.SetMarginsAutomatically = false;
            barcode.LeftQuietZone = 30;
            barcode.RightQuietZone = 5;
            using (Bitmap bitmap = barcode.Render())
            {
                Assert.Equal(30, Render.BarColumns(bitmap, 80).First());
                // The width becomes 30 + bars + 5.
                Assert.Equal(30 + bars + 5, bitmap.Width);
            }
            Assert.Throws<System.ArgumentException>(() => barcode.LeftQuietZone = -1);
        }

        [Fact]
        public void TextOptionsShapeTheLabel()
        {
            BaseBarcode barcode = Code39();
            using (Bitmap bitmap = barcode.Render())
            {
                Assert.False(Render.IsBar(bitmap, 30, 95));
                Assert.Equal("ABC", Render.Text(bitmap, BarcodeFormat.CODE_39, o => o.AssumeCode39CheckDigit = true));
            }
            // Row 93, in the text, as a string of ARGB values. Any change to the label's text or
            // font changes it.
            string Label(Bitmap b) => string.Concat(Enumerable.Range(0, b.Width).Select(x => b.GetPixel(x, 93).ToArgb()));
            string label;
            using (Bitmap bitmap = barcode.Render()) label = Label(bitmap);
            barcode.CustomText = "Custom";
            using (Bitmap bitmap = barcode.Render()) Assert.NotEqual(label, Label(bitmap));
            // Null brings back the number as the label, so only FontStyle differs in the next
            // comparison.
            barcode.CustomText = null;
            barcode.FontStyle = FontStyleType.Bold;
            using (Bitmap bitmap = barcode.Render()) Assert.NotEqual(label, Label(bitmap));

            // A FontHeight of 0.3 of the 100 px height leaves 70 px of bars: ink at row 69, none
            // at row 71, in the first bar at column 18.
            barcode.FontHeight = 0.3;
            using (Bitmap bitmap = barcode.Render())
            {
                Assert.True(Render.IsBar(bitmap, 18, 69));
                Assert.False(Render.IsBar(bitmap, 18, 71));
            }
            // Without the number, the bars run down to row 99.
            barcode.IsNumberVisible = false;
            using (Bitmap bitmap = barcode.Render())
            {
                Assert.True(Render.IsBar(bitmap, 18, 99));
            }
            // A FontHeight of 1 is rejected.
            Assert.Throws<System.ArgumentException>(() => barcode.FontHeight = 1);
        }

        [Fact]
        public void ColoursPaintBarsBackgroundAndText()
        {
            BaseBarcode barcode = Code39();
            // Colours go in as OLE values and come back as ARGB pixels.
            barcode.BarColorOle = ColorTranslator.ToOle(Color.Blue);
            barcode.BackColor = Color.Yellow;
            barcode.ForeColorOle = ColorTranslator.ToOle(Color.Green);
            using (Bitmap bitmap = barcode.Render())
            {
                // Column 18 is the first bar and column 2 the quiet zone.
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(18, 80).ToArgb());
                Assert.Equal(Color.Yellow.ToArgb(), bitmap.GetPixel(2, 80).ToArgb());
                // Anti-aliased text is not exactly green, so any clearly green pixel in rows 85-99
                // counts.
                Assert.Contains(Enumerable.Range(0, bitmap.Width).SelectMany(x => Enumerable.Range(85, 15).Select(y => bitmap.GetPixel(x, y))), c => c.G > 100 && c.R < 50 && c.B < 50);
            }
        }

        /// <summary>
        /// Points at Unverified.lic, which the watermark test writes.
        /// </summary>
        [CryptoLicense("Jalmetix Barcode", "Unverified.lic")]
        class UnverifiedBarcode : Barcode39
        {
        }

        [Fact]
        public void UnlicensedRendersCarryTheWatermark()
        {
            using (Bitmap bitmap = Code39().Render())
            {
                // Without a licence, more than 50 red watermark pixels appear.
                Assert.True(Render.RedPixels(bitmap) > 50);
            }

            // A licence whose signature cannot verify.
            System.IO.File.WriteAllText(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Unverified.lic"),
                "<license><name>Someone</name><component>Barcode</component><signature>AAAA</signature></license>");
            UnverifiedBarcode barcode = new UnverifiedBarcode();
            barcode.Number = "ABC";
            // Validate with false still returns the parsed name. The plain overload rejects the
            // signature, and the render stays watermarked.
            Assert.Equal("Someone", CryptoLicenseProvider.Validate(typeof(UnverifiedBarcode), false).Name);
            Assert.Throws<LicenseInvalidException>(() => CryptoLicenseProvider.Validate(typeof(UnverifiedBarcode)));
            using (Bitmap bitmap = barcode.Render())
            {
                Assert.True(Render.RedPixels(bitmap) > 50);
            }
        }
    }
}
