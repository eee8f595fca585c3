using System.Drawing;
using Jalmetix.Barcode;
using Xunit;
using ZXing;

namespace Barcode.Tests
{
    /// <summary>
    /// Each symbology that ZXing reads, rendered through the factory and read back.
    /// </summary>
    public class ReadBackTests
    {
        [Theory]
        [InlineData(Symbology.Code39, "CODE-39", "CODE-39", BarcodeFormat.CODE_39)]
        [InlineData(Symbology.Code39Ext, "Ext 39!", "Ext 39!", BarcodeFormat.CODE_39)]
        [InlineData(Symbology.Code93, "CODE 93", "CODE 93", BarcodeFormat.CODE_93)]
        [InlineData(Symbology.Code93Ext, "Code 93, ext!", "Code 93, ext!", BarcodeFormat.CODE_93)]
        [InlineData(Symbology.Code128, "Code 128 mixed 0123456789", "Code 128 mixed 0123456789", BarcodeFormat.CODE_128)]
        [InlineData(Symbology.Codabar, "A123456B", "A123456-B", BarcodeFormat.CODABAR)]
        [InlineData(Symbology.MSI, "1234567", "12345674", BarcodeFormat.MSI)]
        [InlineData(Symbology.EAN8, "1234567", "12345670", BarcodeFormat.EAN_8)]
        [InlineData(Symbology.EAN13, "590123412345", "5901234123457", BarcodeFormat.EAN_13)]
        [InlineData(Symbology.UPCA, "01234567890", "012345678905", BarcodeFormat.UPC_A)]
        [InlineData(Symbology.UPCE, "01234565", "01234565", BarcodeFormat.UPC_E)]
        [InlineData(Symbology.I2of5, "1234567", "12345670", BarcodeFormat.ITF)]
        [InlineData(Symbology.ITF14, "1234567890123", "12345678901231", BarcodeFormat.ITF)]
        [InlineData(Symbology.OPC, "123456789", "1234567897", BarcodeFormat.ITF)]
        [InlineData(Symbology.USPSSackLabel, "12345678", "12345678", BarcodeFormat.ITF)]
        [InlineData(Symbology.USPSTrayLabel, "1234567890", "1234567890", BarcodeFormat.ITF)]
        [InlineData(Symbology.DeutschePostLeitcode, "2134807501640", "21348075016401", BarcodeFormat.ITF)]
        [InlineData(Symbology.DeutschePostIdentcode, "56310243031", "563102430313", BarcodeFormat.ITF)]
        [InlineData(Symbology.PZN, "123456", "-1234562", BarcodeFormat.CODE_39)]
        [InlineData(Symbology.Numly, "1234567890123456789", "1234567890123456789", BarcodeFormat.CODE_39)]
        [InlineData(Symbology.SwissPostParcel, "991234567812345678", "991234567812345678", BarcodeFormat.CODE_128)]
        [InlineData(Symbology.EAN128, "(01)12345678901231(10)ABC", "]C10112345678901231\u001d10ABC", BarcodeFormat.CODE_128)]
        [InlineData(Symbology.EAN14, "1234567890123", "]C10112345678901231", BarcodeFormat.CODE_128)]
        [InlineData(Symbology.SSCC18, "00012345600012345", "]C100000123456000123452", BarcodeFormat.CODE_128)]
        public void RendersWhatReadsBack(Symbology symbology, string number, string expected, BarcodeFormat format)
        {
            BaseBarcode barcode = BarcodeFactory.GetBarcode(symbology);
            barcode.Number = number;
            using (Bitmap bitmap = barcode.Render())
            {
                Assert.Equal(expected, Render.Text(bitmap, format, o =>
                {
                    // The Code 39 check option is set only for the Code 39 symbologies. PZN
                    // therefore keeps its check digit in the text, while Numly reads back
                    // unchanged.
                    o.AssumeCode39CheckDigit = symbology == Symbology.Code39 || symbology == Symbology.Code39Ext;
                    o.UseCode39ExtendedMode = symbology == Symbology.Code39Ext;
                    // These options affect only their own format.
                    o.AssumeMSICheckDigit = true;
                    o.ReturnCodabarStartEnd = true;
                    o.AssumeGS1 = true;
                }));
            }
        }
    }
}
