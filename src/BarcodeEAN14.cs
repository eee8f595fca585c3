/*
 * Encodes a 14-digit number with the EAN-128 base class. The digits are checked and stored as the
 * single data section keyed "01". The base class then encodes that section. When ChecksumAdd is
 * set, a computed check digit is appended afterwards as its character code.
 */
using System;
using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class BarcodeEAN14 : BarcodeEAN128
    {
        private static string validNumbers = "0123456789";

        protected override void CreateBarcodeData(string number)
        {
            // The accepted lengths 14 and 13 differ by the one check digit that AddChecksum
            // appends.
            DigitConverter.ValidateLength(number, 14, 13, ChecksumAdd);
            DigitConverter.ToIndexes(number, validNumbers);

            DataSections.Clear();
            DataSections.Add("01", number);

            base.CreateBarcodeData(null);

            if (ChecksumAdd) AddChecksum();
        }

        protected override void AddChecksum()
        {
            byte x = CalculateChecksum();
            Checksum = validNumbers[x].ToString();
            BarcodeData = Converter.AddByteToArray(BarcodeData, (byte)validNumbers[x]);
        }

        public byte CalculateChecksum()
        {
            int result = 0;
            // Weight 3 falls on every other byte, starting at index 3. For example, digits 1,2,3
            // give 3+2+9=14, 14%10=4 and 10-4=6. A sum ending in 0 yields 0.
            for (int i = 3; i < BarcodeData.Length; i++)
            {
                int val = BarcodeData[i] - '0';
                if ((i-3) % 2 == 0) val *= 3;
                result += val;
            }
            result %= 10;
            result = 10 - result;

            if (result == 10) return 0;
            else return (byte)result;
        }
    }
}
