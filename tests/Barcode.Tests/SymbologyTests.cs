using System;
using System.Drawing;
using System.Linq;
using Jalmetix.Barcode;
using Xunit;
using ZXing;

namespace Barcode.Tests
{
    /// <summary>
    /// The rules of each symbology: bars against the spec where ZXing can't read them, check digits, sets, supplements, bad input.
    /// </summary>
    public class SymbologyTests
    {
        static Bitmap Draw(Symbology symbology, string number, Action<BaseBarcode> options = null)
        {
            BaseBarcode barcode = BarcodeFactory.GetBarcode(symbology);
            barcode.Number = number;
            options?.Invoke(barcode);
            return barcode.Render();
        }

        /// <summary>
        /// Appends the separator after each pattern: Bars("wn nw", "n") is "wnnnwn".
        /// </summary>
        static string Bars(string patterns, string separator)
        {
            return string.Concat(patterns.Split(' ').Select(p => p + separator));
        }

        /// <summary>
        /// "123-45" has 6 characters and carries only C, so 7 patterns. Eleven characters add K, so
        /// 13 patterns. "nnwwnn" is the start with its gap, "nnwwn" the stop.
        /// </summary>
        [Theory]
        [InlineData("123-45", "wnnnw nwnnw wwnnn nnwnn nnwnw wnwnn wnwnn")]
        [InlineData("0123456789-", "nnnnw wnnnw nwnnw wwnnn nnwnw wnwnn nwwnn nnnww wnnwn wnnnn nnwnn nnnnw nwwnn")]
        public void Code11CarriesCAndFromElevenCharactersK(string number, string characters)
        {
            using (Bitmap bitmap = Draw(Symbology.Code11, number))
            {
                Assert.Equal("nnwwnn" + Bars(characters, "n") + "nnwwn", Render.NarrowWide(bitmap, 80));
            }
        }

        [Fact]
        public void Standard2of5HasNarrowSpacesAndAMod10CheckDigit()
        {
            using (Bitmap bitmap = Draw(Symbology.S2of5, "123"))
            {
                // Only bars vary; spaces are narrow. "123" plus a mod 10 check digit gives 4
                // digits of 5 bars, 20 in all.
                Assert.Equal("wnwnnn" + Bars("w n n n w n w n n w w w n n n n w w n n", "n") + "wnnnw", Render.NarrowWide(bitmap, 80));
            }
        }

        /// <summary>
        /// Classifies each bar by ink in the top and bottom thirds, 2 px inside each: 0 full, 1 top
        /// only, 2 bottom only, 3 neither. For 85 rows the third is 28, so the top band is rows
        /// 2-25 and the bottom band 59-82.
        /// </summary>
        static string HeightStates(Bitmap bitmap, int barsHeight)
        {
            int third = barsHeight / 3;
            return string.Concat(Render.BarColumns(bitmap, barsHeight / 2).Select(x =>
            {
                bool top = Render.InkIn(bitmap, x, 2, third - 2);
                bool bottom = Render.InkIn(bitmap, x, barsHeight - third + 2, barsHeight - 2);
                return top && bottom ? '0' : top ? '1' : bottom ? '2' : '3';
            }));
        }

        [Theory]
        [InlineData(Symbology.Postnet, "12345", "1" + "00011" + "00101" + "00110" + "01001" + "01010" + "01010" + "1")]
        [InlineData(Symbology.Planet, "12345", "1" + "11100" + "11010" + "11001" + "10110" + "10101" + "10101" + "1")]
        public void PostalBarsAreFullOrHalf(Symbology symbology, string number, string expected)
        {
            using (Bitmap bitmap = Draw(symbology, number))
            {
                // Ink in rows 2-34 means a full bar. The number is framed by full bars; its check
                // digit 5 brings the digit sum 15 up to 20.
                Assert.Equal(expected, string.Concat(Render.BarColumns(bitmap, 80).Select(x => Render.InkIn(bitmap, x, 2, 35) ? '1' : '0')));
            }
        }

        [Theory]
        [InlineData(Symbology.RoyalMail4State, "SN34RD1A", "1" + "03030231231023010312301232102121" + "1221" + "0")]
        [InlineData(Symbology.SingaporePost4State, "SN34RD1A", "1" + "03030231231023010312301232102121" + "1221" + "0")]
        [InlineData(Symbology.RoyalTntPostKix, "2500GG30250", "32012211330033002103210323103300320122113300")]
        public void FourStateBarsFollowTheTable(Symbology symbology, string number, string expected)
        {
            using (Bitmap bitmap = Draw(symbology, number))
            {
                Assert.Equal(expected, HeightStates(bitmap, 85));
            }
        }

        /// <summary>
        /// Module widths of Start A, Start B and Start C. All digits start in set C under
        /// BestFitABC.
        /// </summary>
        [Theory]
        [InlineData(Code128SetMode.OnlyA, "CODE 128", new[] { 2, 1, 1, 4, 1, 2 })]
        [InlineData(Code128SetMode.OnlyB, "Code 128", new[] { 2, 1, 1, 2, 1, 4 })]
        [InlineData(Code128SetMode.BestFitABC, "1234", new[] { 2, 1, 1, 2, 3, 2 })]
        public void Code128StartsInTheSetOfItsMode(Code128SetMode mode, string number, int[] start)
        {
            using (Bitmap bitmap = Draw(Symbology.Code128, number, b => b.Code128SetMode = mode))
            {
                Assert.Equal(start, Render.Runs(bitmap, 80).Take(6));
                Assert.Equal(number, Render.Text(bitmap, BarcodeFormat.CODE_128));
            }
        }

        [Theory]
        [InlineData(Symbology.EAN13, "590123412345,12", "5901234123457", "12", BarcodeFormat.EAN_13)]
        [InlineData(Symbology.EAN13, "590123412345,52495", "5901234123457", "52495", BarcodeFormat.EAN_13)]
        [InlineData(Symbology.UPCA, "01234567890,12", "012345678905", "12", BarcodeFormat.UPC_A)]
        [InlineData(Symbology.UPCA, "01234567890|52495", "012345678905", "52495", BarcodeFormat.UPC_A)]
        public void SupplementsReadBack(Symbology symbology, string number, string main, string supplement, BarcodeFormat format)
        {
            using (Bitmap bitmap = Draw(symbology, number))
            {
                // The main text carries its check digit. ZXing reports the 2- or 5-digit
                // supplement in metadata.
                Result result = Render.Read(bitmap, format, o => o.AllowedEANExtensions = new[] { 2, 5 });
                Assert.Equal(main, result.Text);
                Assert.Equal(supplement, result.ResultMetadata[ResultMetadataType.UPC_EAN_EXTENSION]);
            }
        }

        [Theory]
        [InlineData("(01)12345678901231(10)ABC", true, "]C1011234567890123110ABC")]
        [InlineData("(10)ABC(21)XY", true, "]C110ABC\u001d21XY")]
        public void Gs1OmitsFnc1OnlyAfterFixedLengthFieldsWhenAsked(string number, bool omit, string expected)
        {
            using (Bitmap bitmap = Draw(Symbology.EAN128, number, b => b.EAN128IsFNC1OmmitedForFixedLength = omit))
            {
                Assert.Equal(expected, Render.Text(bitmap, BarcodeFormat.CODE_128, o => o.AssumeGS1 = true));
            }
        }

        [Theory]
        [InlineData(Symbology.Codabar, "A0A", "A00A", BarcodeFormat.CODABAR)]
        [InlineData(Symbology.EAN13, "5901234123457", "5901234123457", BarcodeFormat.EAN_13)]
        [InlineData(Symbology.Code39, "ABC", "ABC", BarcodeFormat.CODE_39)]
        [InlineData(Symbology.ITF14, "12345678901231", "12345678901231", BarcodeFormat.ITF)]
        public void CheckDigitsFollowChecksumAdd(Symbology symbology, string number, string expected, BarcodeFormat format)
        {
            // Only Codabar adds a check character: "A0A" reads as "A00A". The others already hold
            // their check digit and read back unchanged.
            bool add = symbology == Symbology.Codabar;
            using (Bitmap bitmap = Draw(symbology, number, b => b.ChecksumAdd = add))
            {
                Assert.Equal(expected, Render.Text(bitmap, format, o => o.ReturnCodabarStartEnd = true));
            }
        }

        /// <summary>
        /// Assert.Throws with a type needs that exact type. typeof(Exception) means a plain
        /// Exception is thrown.
        /// </summary>
        [Theory]
        [InlineData(Symbology.EAN13, "59012341234A", typeof(InvalidCharactersException))]
        [InlineData(Symbology.EAN13, "5901234", typeof(InvalidLengthException))]
        [InlineData(Symbology.EAN13, "590123412345,123", typeof(InvalidLengthException))]
        [InlineData(Symbology.EAN8, "12345678", typeof(InvalidLengthException))]
        [InlineData(Symbology.UPCE, "21234565", typeof(Exception))]
        [InlineData(Symbology.Code39, "lower", typeof(InvalidCharactersException))]
        [InlineData(Symbology.Code93, "a", typeof(InvalidCharactersException))]
        [InlineData(Symbology.Code11, "12A", typeof(InvalidCharactersException))]
        [InlineData(Symbology.I2of5, "123456", typeof(InvalidLengthException))]
        [InlineData(Symbology.USPSSackLabel, "1234567", typeof(InvalidLengthException))]
        [InlineData(Symbology.Codabar, "123", typeof(Exception))]
        [InlineData(Symbology.EAN128, "0112345678901231", typeof(Exception))]
        [InlineData(Symbology.PZN, "000003", typeof(Exception))]
        public void BadNumbersRaiseTheClassesExceptions(Symbology symbology, string number, Type exception)
        {
            Assert.Throws(exception, () => Draw(symbology, number));
        }

        [Fact]
        public void Code128OnlyAHasNoLowerCase()
        {
            // An exact plain Exception whose message must match.
            Exception e = Assert.Throws<Exception>(() => Draw(Symbology.Code128, "abc", b => b.Code128SetMode = Code128SetMode.OnlyA));
            Assert.Equal("No Code 128 character set holds this character.", e.Message);
        }
    }
}
