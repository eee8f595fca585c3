namespace Jalmetix.Barcode
{
    public class BarcodeDeutschePostLeitcode : BarcodeI2of5
    {
        protected override void CreateBarcodeData(string number)
        {
            DigitConverter.ValidateLength(number, 14, 13, ChecksumAdd);
            base.CreateBarcodeData(number);
        }

        public override byte CalculateChecksum()
        {
            return CalculateDeutschePostChecksum(BarcodeData);
        }

        /// <summary>
        /// Weights alternate 4, 9 from index 0. Example: {1,2} gives 1*4 + 2*9 = 22, so the digit
        /// is (10 - 2) % 10 = 8. The outer % 10 turns a sum ending in 0 into 0 instead of 10.
        /// </summary>
        internal static byte CalculateDeutschePostChecksum(byte[] data)
        {
            int result = 0;
            for (int i = 0; i < data.Length; i++)
            {
                result += data[i] * (i % 2 == 0 ? 4 : 9);
            }
            return (byte)((10 - result % 10) % 10);
        }
    }
}
