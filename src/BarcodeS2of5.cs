using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class BarcodeS2of5 : SimpleBarcodeNW
    {
        private static char[] StartSymbol = new char[6] { 'w', 'n', 'w', 'n', 'n', 'n' };
        private static char[] EndSymbol = new char[5] { 'w', 'n', 'n', 'n', 'w' };

        protected override void CreateBarcodeData(string number)
        {
            BarcodeData = DigitConverter.ToDigits(number);
            base.CreateBarcodeData(number);
        }

        protected override char[] GetBars()
        {
            // 6 start elements, 10 per digit, and 5 end elements.
            char[] result = new char[StartSymbol.Length + BarcodeData.Length * 10 + EndSymbol.Length];
            int pos = 0;
            for (int i = 0; i < StartSymbol.Length; i++) result[pos++] = StartSymbol[i];
            for (int i = 0; i < BarcodeData.Length; i++)
            {
                // Borrows the Interleaved 2 of 5 digit patterns for the bars only. Every space
                // after a bar is narrow.
                string bars = BarcodeI2of5.Patterns[BarcodeData[i]];
                for (int j = 0; j < 5; j++)
                {
                    result[pos++] = bars[j];
                    result[pos++] = 'n';
                }
            }
            for (int i = 0; i < EndSymbol.Length; i++) result[pos++] = EndSymbol[i];
            return result;
        }

        protected override void AddChecksum()
        {
            // Same rightmost-first 3/1 weighting as Interleaved 2 of 5.
            byte x = BarcodeI2of5.CalculateChecksum(BarcodeData);
            BarcodeData = Converter.AddByteToArray(BarcodeData, x);
            Checksum = x.ToString();
        }
    }
}
