/*
 * Builds a UPC-A symbol with an optional add-on. CreateBarcodeData splits the input, validates the
 * main part and keeps a Supplement for any second part. It appends a check digit when ChecksumAdd
 * is set. CreateChildren splits the display text the same way and lets CreateLeft place the
 * guards, the six-digit halves and their text from left to right. It then places the supplement
 * after a quiet-zone gap. Left digits use LeftOddSymbol patterns and right digits use
 * RightEvenSymbol patterns.
 */
using System;
using System.Text;
using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class BarcodeUPCA : BaseBarcode
    {
        private static byte[] StartSymbol = new byte[3] {1,0,1};
        private static byte[] MiddleSymbol = new byte[5] {0,1,0,1,0};
        private static byte[] EndSymbol = new byte[3] {1,0,1};
        /// <summary>
        /// Set on every CreateBarcodeData call, and null when the input has no second part, so
        /// CreateChildren can tell whether to draw an add-on.
        /// </summary>
        private Supplement supplement;

        protected override void CreateBarcodeData(string number)
        {
            // Only the first part is validated as the main number; any second part goes to
            // Supplement.GetSupplement.
            string[] numbers = SplitNumber(number);

            number = numbers[0];

            DigitConverter.ValidateLength(number, 12, 11, ChecksumAdd);
            if (numbers.Length > 1)
            {
                supplement = Supplement.GetSupplement(numbers[1]);
            }
            else supplement = null;

            BarcodeData = DigitConverter.ToDigits(number);
            // AddChecksum brings BarcodeData to 12 digits, which CreateRightBytes needs for
            // indexes 6 to 11.
            if (ChecksumAdd) AddChecksum();
        }

        private byte[] CreateLeftBytes()
        {
            byte[] result = new byte[7 * 6];
            int pos = 0;
            for (int i = 0; i < 6; i++)
            {
                int x = BarcodeData[i];
                byte [] pattern = LeftOddSymbol[x];
                Converter.AddArray(result, ref pos, pattern);
            }
            return result;
        }

        private byte[] CreateRightBytes()
        {
            byte[] result = new byte[7 * 6];
            int pos = 0;
            for (int i = 6; i < 12; i++)
            {
                int x = BarcodeData[i];
                byte [] pattern = RightEvenSymbol[x];
                Converter.AddArray(result, ref pos, pattern);
            }
            return result;
        }

        private void CreateLeft(ref int pos, string num, int h, int y)
        {
            // The first digit sits left-aligned inside the left quiet zone, outside the bars.
            TextElement c0 = new TextElement(GetSafeText(num, 0, 1), pos, Height - h, LeftQuietZone, h);
            c0.Alignment = TextAlignment.Left;
            
            pos += LeftQuietZone;
            // Guards use height y, half a text line taller than the data bars, so they extend into
            // the text band.
            BinaryBarElement c1 = new BinaryBarElement(StartSymbol, pos, 0, NarrowBarWidth, y);
            pos += c1.GetWidth();

            BinaryBarElement c2 = new BinaryBarElement(CreateLeftBytes(), pos, 0, NarrowBarWidth, Height - h);
            // Each half's text shows five digits (1-5 and 6-10), because digits 0 and 11 are
            // printed in the quiet zones.
            TextElement c2t = new TextElement(GetSafeText(num, 1, 5), pos, Height - h, c2.GetWidth(), h);
            pos += c2.GetWidth();
        
            BinaryBarElement c3 = new BinaryBarElement(MiddleSymbol, pos, 0, NarrowBarWidth, y);
            pos += c3.GetWidth();

            BinaryBarElement c4 = new BinaryBarElement(CreateRightBytes(), pos, 0, NarrowBarWidth, Height - h);
            TextElement c4t = new TextElement(GetSafeText(num, 6, 5), pos, Height - h, c4.GetWidth(), h);
            pos += c2.GetWidth();

            BinaryBarElement c5 = new BinaryBarElement(EndSymbol, pos, 0, NarrowBarWidth, y);
            pos += c5.GetWidth();

            TextElement c6 = new TextElement(GetSafeText(num, 11, 1), pos, Height - h, RightQuietZone, h);
            c6.Alignment = TextAlignment.Right;
            pos += c6.GetWidth();

            Children.Add(c0);
            Children.Add(c1);
            Children.Add(c2);
            Children.Add(c2t);
            Children.Add(c3);
            Children.Add(c4);
            Children.Add(c4t);
            Children.Add(c5);
            Children.Add(c6);
        }

        public void SplitText(out string text, out string suplementText)
        {
            // Splits GetText rather than Number, so a CustomText is split too when it is set.
            string[] numbers = SplitNumber(GetText());
            text = numbers[0];
            suplementText = null;
            if (numbers.Length > 1)
            {
                suplementText = numbers[1];
            }
        }

        protected override void CreateChildren()
        {
            string num;
            string suplementText;
            SplitText(out num, out suplementText);

            Children.Clear();

            int h = _TextHeight;
            int y = Height - h / 2;
            int pos = 0;
            CreateLeft(ref pos, num, h, y);

            // Suplement
            BinaryBarElement c8 = null;
            TextElement c9 = null;

            if (supplement != null)
            {
                pos += LeftQuietZone;
                // Add-on bars start h below the top and are h*3/2 shorter than the symbol, which
                // leaves room for their text at y=0 above them.
                c8 = new BinaryBarElement(supplement.GetData(), pos, h, NarrowBarWidth, Height - h * 3/2);
                c9 = new TextElement(suplementText, pos, 0, c8.GetWidth(), h);

                pos += c8.GetWidth();
            }
            TextElement c7 = new TextElement(" ", pos, Height - h, RightQuietZone, h);
            pos += c7.GetWidth();

            // The add-on children and the trailing blank are added only when a supplement exists.
            if (c8 != null)
            {
                Children.Add(c8);
                Children.Add(c9);
                Children.Add(c7);
            }
        }

        protected override string GetText()
        {
            if (CustomText == null || CustomText == "")
            {
                if (ChecksumVisible && ChecksumAdd)
                {
                    // Number may hold both parts, so the check digit goes after the main part and
                    // the supplement follows after a comma.
                    string[] numbers = SplitNumber(Number);
                    StringBuilder sb = new StringBuilder();
                    sb.Append(numbers[0]);
                    sb.Append(Checksum);
                    if (numbers.Length > 1)
                    {
                        sb.Append(',');
                        sb.Append(numbers[1]);
                    }
                    return sb.ToString();
                }
                else return Number;
            }
            return CustomText;
        }

        protected override void AddChecksum()
        {
            byte x = CalculateChecksum();
            BarcodeData = Converter.AddByteToArray(BarcodeData, x);
            // The second call reads only the first 11 digits, so it returns the digit just
            // appended.
            Checksum = CalculateChecksum().ToString();
        }

        public byte CalculateChecksum()
        {
            int result = 0;
            // Example: 03600029145 gives 3*(0+6+0+2+1+5)=42 plus 3+0+0+9+4=16, a total of 58. Then
            // 58%10=8 and 10-8=2.
            for (int i = 0; i < 11; i++)
            {
                int val = BarcodeData[i];
                if (i % 2 == 0) val *= 3;
                result += val;
            }
            result %= 10;
            result = 10 - result;

            if (result == 10) return 0;
            else return (byte)result;
        }
    }
}
