using System;
using System.Drawing;
using System.IO;
using Jalmetix.Barcode;
using Xunit;

namespace Barcode.Tests
{
    /// <summary>
    /// Every symbology through BarcodeFactory and IBarcodeFactory, to every output.
    /// </summary>
    public class FactoryTests
    {
        /// <summary>
        /// Each entry is a valid number for its symbology. Where the symbology adds a check digit,
        /// the number leaves it off.
        /// </summary>
        public static TheoryData<Symbology, string> Numbers = new TheoryData<Symbology, string>
        {
            { Symbology.EAN13, "590123412345" }, { Symbology.EAN8, "1234567" }, { Symbology.S2of5, "123" },
            { Symbology.I2of5, "1234567" }, { Symbology.Code39, "CODE-39" }, { Symbology.Code39Ext, "Ext" },
            { Symbology.Code128, "Code 128" }, { Symbology.EAN128, "(01)12345678901231" }, { Symbology.UPCA, "01234567890" },
            { Symbology.UPCE, "01234565" }, { Symbology.Code93, "CODE 93" }, { Symbology.Code93Ext, "Ext" },
            { Symbology.Code11, "123-45" }, { Symbology.Codabar, "A123B" }, { Symbology.Postnet, "12345" },
            { Symbology.Planet, "12345" }, { Symbology.MSI, "1234567" }, { Symbology.Numly, "1234567890123456789" },
            { Symbology.SSCC18, "00012345600012345" }, { Symbology.EAN14, "1234567890123" }, { Symbology.ITF14, "1234567890123" },
            { Symbology.USPSSackLabel, "12345678" }, { Symbology.USPSTrayLabel, "1234567890" }, { Symbology.SwissPostParcel, "991234567812345678" },
            { Symbology.PZN, "123456" }, { Symbology.OPC, "123456789" }, { Symbology.DeutschePostLeitcode, "2134807501640" },
            { Symbology.DeutschePostIdentcode, "56310243031" }, { Symbology.RoyalMail4State, "SN34RD1A" },
            { Symbology.SingaporePost4State, "SN34RD1A" }, { Symbology.RoyalTntPostKix, "2500GG30250" },
        };

        [Theory]
        [MemberData(nameof(Numbers))]
        public void RendersToEveryOutput(Symbology symbology, string number)
        {
            IBaseBarcode barcode = new BarcodeFactory().CreateBarcode(symbology);
            // The instance factory must build the same type as the static GetBarcode.
            Assert.IsType(BarcodeFactory.GetBarcode(symbology).GetType(), barcode);
            barcode.Number = number;
            // The Bitmap-returning Render overloads are reached through BaseBarcode.
            BaseBarcode b = (BaseBarcode)barcode;

            using (Bitmap bitmap = b.Render())
            {
                Assert.Equal(barcode.GetWidth(), bitmap.Width);
                // A default render is 100 px tall.
                Assert.Equal(100, bitmap.Height);
                // Row 70 lies within the bars. More than 10 bar edges there shows the bars were
                // drawn.
                Assert.True(Render.BarColumns(bitmap, 70).Count > 10);
            }
            using (Bitmap bitmap = b.Render(300, 200))
            {
                // Render(300, 200) sets the resolution metadata, not the pixel size.
                Assert.Equal(300, bitmap.HorizontalResolution);
                Assert.Equal(200, bitmap.VerticalResolution);
            }

            byte[] png = barcode.Render(ImageType.Png);
            // The first four bytes of the PNG signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, new[] { png[0], png[1], png[2], png[3] });
            using (Bitmap bitmap = new Bitmap(new MemoryStream(barcode.RenderDpi(ImageType.Bmp, 150, 150))))
            {
                // Rendering at 150 dpi keeps the default pixel width.
                Assert.Equal(barcode.GetWidth(), bitmap.Width);
            }

            // One temp file named after the symbology is overwritten, PNG then BMP, and deleted
            // afterwards.
            string file = Path.Combine(Path.GetTempPath(), symbology + ".png");
            barcode.Save(file, ImageType.Png);
            using (Bitmap bitmap = new Bitmap(file))
            {
                Assert.Equal(barcode.GetWidth(), bitmap.Width);
            }
            barcode.SaveDpi(file, ImageType.Bmp, 200, 200);
            using (Bitmap bitmap = new Bitmap(file))
            {
                Assert.Equal(100, bitmap.Height);
            }
            File.Delete(file);

            using (MemoryStream stream = new MemoryStream())
            {
                // Both images go into the same stream. Only that something was written is checked.
                b.Save(stream, ImageType.Gif);
                b.Save(stream, ImageType.Jpeg, 72, 72);
                Assert.True(stream.Length > 0);
            }

            // The canvas leaves room for the barcode drawn at (50, 20).
            using (Bitmap canvas = new Bitmap(b.GetWidth() + 50, 150))
            using (Graphics g = Graphics.FromImage(canvas))
            {
                g.Clear(Color.Gray);
                b.Render(g, 50, 20);
                // Pixels left of and just above the origin stay gray, so nothing is drawn outside
                // the barcode's box. The origin pixel itself is background white.
                Assert.Equal(Color.Gray.ToArgb(), canvas.GetPixel(49, 90).ToArgb());
                Assert.Equal(Color.Gray.ToArgb(), canvas.GetPixel(60, 19).ToArgb());
                Assert.Equal(Color.White.ToArgb(), canvas.GetPixel(50, 20).ToArgb());
                // Row 90 is 20 + 70, the same bar row as the bitmap check above.
                Assert.True(Render.BarColumns(canvas, 90).Count > 10);
            }
        }

        [Fact]
        public void FactoryAnswersItsSettings()
        {
            BarcodeFactory factory = new BarcodeFactory();
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory, factory.GetLicenseFolder());
            factory.UseMachineKeyStore(false);
            // UseMachineKeyStore(false) sets the process-wide RSACryptoServiceProvider flag.
            Assert.False(System.Security.Cryptography.RSACryptoServiceProvider.UseMachineKeyStore);
        }
    }
}
