using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class BarcodeI2of5 : SimpleBarcodeNW
    {
        /// <summary>
        /// One string per digit: five elements, n narrow or w wide, with two wide in each.
        /// </summary>
        internal static string[] Patterns = new string[] { "nnwwn", "wnnnw", "nwnnw", "wwnnn", "nnwnw", "wnwnn", "nwwnn", "nnnww", "wnnwn", "nwnwn" };
        private static char[] StartSymbol = new char[4] { 'n', 'n', 'n', 'n' };
        private static char[] EndSymbol = new char[3] { 'w', 'n', 'n' };

        protected override void CreateBarcodeData(string number)
        {
            BarcodeData = DigitConverter.ToDigits(number);
            base.CreateBarcodeData(number);
            // Checked after the base call, so any digit it appends counts toward the even length.
            if (BarcodeData.Length % 2 != 0) throw new InvalidLengthException("Interleaved 2 of 5 needs an even number of digits.");
        }

        protected override char[] GetBars()
        {
            // 4 start elements, 5 per digit, and 3 end elements.
            char[] result = new char[StartSymbol.Length + BarcodeData.Length * 5 + EndSymbol.Length];
            int pos = 0;
            for (int i = 0; i < StartSymbol.Length; i++) result[pos++] = StartSymbol[i];
            // Digits are taken in pairs. The first digit's pattern sets the bars and the second's
            // sets the spaces between them. Example: "12" gives wnnwnnnnww.
            for (int i = 0; i < BarcodeData.Length; i += 2)
            {
                string bars = Patterns[BarcodeData[i]];
                string spaces = Patterns[BarcodeData[i + 1]];
                for (int j = 0; j < 5; j++)
                {
                    result[pos++] = bars[j];
                    result[pos++] = spaces[j];
                }
            }
            for (int i = 0; i < EndSymbol.Length; i++) result[pos++] = EndSymbol[i];
            return result;
        }

        protected override void AddChecksum()
        {
            byte x = CalculateChecksum();
            BarcodeData = Converter.AddByteToArray(BarcodeData, x);
            Checksum = x.ToString();
        }

        public virtual byte CalculateChecksum()
        {
            return CalculateChecksum(BarcodeData);
        }

        /// <summary>
        /// Weighting starts at the rightmost digit with 3, then alternates 3, 1. Example: {1,2,3}
        /// sums to 9 + 2 + 3 = 14, giving 6.
        /// </summary>
        internal static byte CalculateChecksum(byte[] data)
        {
            int result = 0;
            for (int i = 0; i < data.Length; i++)
            {
                int val = data[data.Length - i - 1];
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
