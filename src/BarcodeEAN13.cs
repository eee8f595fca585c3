using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class BarcodeEAN13 : BaseBarcode
    {
        private static byte[] StartSymbol = new byte[3] {1,0,1};
        private static byte[] MiddleSymbol = new byte[5] {0,1,0,1,0};
        private static byte[] EndSymbol = new byte[3] {1,0,1};
        /// <summary>
        /// The first digit selects a row, which says per left-half digit whether the L
        /// (LeftOddSymbol) or G (LeftEvenSymbol) pattern is used. The first digit gets no bars of
        /// its own.
        /// </summary>
        private static string[] Parity = new string[] { "LLLLLL", "LLGLGG", "LLGGLG", "LLGGGL", "LGLLGG", "LGGLLG", "LGGGLL", "LGLGLG", "LGLGGL", "LGGLGL" };
        private Supplement supplement;

        protected override void CreateBarcodeData(string number)
        {
            // numbers[0] is the main code. A second entry, if present, becomes the supplement.
            string[] numbers = SplitNumber(number);

            number = numbers[0];

            DigitConverter.ValidateLength(number, 13, 12, ChecksumAdd);
            if (numbers.Length > 1)
            {
                supplement = Supplement.GetSupplement(numbers[1]);
            }
            else supplement = null;

            BarcodeData = DigitConverter.ToDigits(number);
            // The checksum is appended after conversion, so BarcodeData always holds 13 digits
            // when the bar bytes are built.
            if (ChecksumAdd) AddChecksum();
        }

        private byte[] CreateLeftBytes()
        {
            string parity = Parity[BarcodeData[0]];
            // 6 digits of 7 modules each, so 42 entries.
            byte[] result = new byte[7 * 6];
            int pos = 0;
            for (int i = 1; i < 7; i++)
            {
                int x = BarcodeData[i];
                byte[] pattern = parity[i - 1] == 'L' ? LeftOddSymbol[x] : LeftEvenSymbol[x];
                Converter.AddArray(result, ref pos, pattern);
            }
            return result;
        }

        private byte[] CreateRightBytes()
        {
            byte[] result = new byte[7 * 6];
            int pos = 0;
            for (int i = 7; i < 13; i++)
            {
                Converter.AddArray(result, ref pos, RightEvenSymbol[BarcodeData[i]]);
            }
            return result;
        }

        protected override void CreateChildren()
        {
            string[] numbers = SplitNumber(GetText());
            string num = numbers[0];

            Children.Clear();

            int h = _TextHeight;
            // Guard bars reach Height - h/2, halfway into the text band. Data bars stop at Height
            // - h.
            int y = Height - h / 2;
            int pos = 0;

            // The first digit is printed inside the left quiet zone because it has no bars.
            TextElement c0 = new TextElement(GetSafeText(num, 0, 1), pos, Height - h, LeftQuietZone, h);
            c0.Alignment = TextAlignment.Left;
            pos += LeftQuietZone;

            BinaryBarElement c1 = new BinaryBarElement(StartSymbol, pos, 0, NarrowBarWidth, y);
            pos += c1.GetWidth();

            BinaryBarElement c2 = new BinaryBarElement(CreateLeftBytes(), pos, 0, NarrowBarWidth, Height - h);
            TextElement c2t = new TextElement(GetSafeText(num, 1, 6), pos, Height - h, c2.GetWidth(), h);
            pos += c2.GetWidth();

            BinaryBarElement c3 = new BinaryBarElement(MiddleSymbol, pos, 0, NarrowBarWidth, y);
            pos += c3.GetWidth();

            BinaryBarElement c4 = new BinaryBarElement(CreateRightBytes(), pos, 0, NarrowBarWidth, Height - h);
            TextElement c4t = new TextElement(GetSafeText(num, 7, 6), pos, Height - h, c4.GetWidth(), h);
            pos += c4.GetWidth();

            BinaryBarElement c5 = new BinaryBarElement(EndSymbol, pos, 0, NarrowBarWidth, y);
            pos += c5.GetWidth();

            // Blank text only reserves the right quiet zone width.
            TextElement c6 = new TextElement(" ", pos, Height - h, RightQuietZone, h);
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

            // Suplement
            if (supplement != null)
            {
                // A gap of LeftQuietZone separates the supplement from the main symbol.
                pos += LeftQuietZone;
                // Supplement bars start at y = h, leaving the row above for their own text at y =
                // 0.
                BinaryBarElement c8 = new BinaryBarElement(supplement.GetData(), pos, h, NarrowBarWidth, Height - h * 3/2);
                TextElement c9 = new TextElement(numbers.Length > 1 ? numbers[1] : "", pos, 0, c8.GetWidth(), h);
                pos += c8.GetWidth();

                Children.Add(c8);
                Children.Add(c9);
                Children.Add(new TextElement(" ", pos, Height - h, RightQuietZone, h));
            }
        }

        protected override string GetText()
        {
            if (CustomText != null && CustomText != "") return CustomText;
            // The check digit is shown only when it is both computed and visible.
            if (!ChecksumVisible || !ChecksumAdd) return Number;

            string[] numbers = SplitNumber(Number);
            return numbers[0] + Checksum + (numbers.Length > 1 ? "," + numbers[1] : "");
        }

        protected override void AddChecksum()
        {
            byte x = CalculateChecksum();
            BarcodeData = Converter.AddByteToArray(BarcodeData, x);
            Checksum = x.ToString();
        }

        /// <summary>
        /// Over the first 12 digits, weights are 1, 3, 1, 3… starting at index 0. Example:
        /// 123456789012 sums to 92, giving 10 - 2 = 8.
        /// </summary>
        public byte CalculateChecksum()
        {
            int result = 0;
            for (int i = 0; i < 12; i++)
            {
                int val = BarcodeData[i];
                if (i % 2 == 1) val *= 3;
                result += val;
            }
            result %= 10;
            result = 10 - result;

            if (result == 10) return 0;
            else return (byte)result;
        }
    }
}
