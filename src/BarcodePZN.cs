/*
 * Encodes a 7-digit PZN number as Code 39 data. A fixed leading value 36 is followed by the digit
 * values, then an optional modulo-11 check digit. The default text is "PZN-" plus the number.
 */
using System;
using System.Text;
using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class BarcodePZN : Barcode39
    {
        private static string validNumbers = "0123456789";

        protected override void CreateBarcodeData(string number)
        {
            DigitConverter.ValidateLength(number, 7, 6, ChecksumAdd);
            BarcodeData = new byte[number.Length + 1];
            // Slot 0 holds 36 ahead of the digits, so digit k sits at index k+1.
            BarcodeData[0] = 36;
            for (int i = 0; i < number.Length; i++)
            {
                int index = validNumbers.IndexOf(number[i]);
                if (index == -1) throw new InvalidCharactersException(validNumbers);
                BarcodeData[i + 1] = (byte)index;
            }

            if (ChecksumAdd)
            {
                AddChecksum();
            }
        }

        protected override void AddChecksum()
        {
            byte x = CalculateChecksum();
            BarcodeData = Converter.AddByteToArray(BarcodeData, x);
            Checksum = validNumbers[x].ToString();
        }

        public byte CalculateChecksum()
        {
            int result = 0;
            // Index 0 is skipped, so the first digit gets weight 2. For example, 123456 gives
            // 2+6+12+20+30+42=112, and 112%11=2.
            for (int i = 1; i < BarcodeData.Length; i++)
            {
                result += BarcodeData[i] * ( i + 1 );
            }
            result %= 11;
            // A remainder of 10 has no single-digit form, so the number is rejected.
            if (result == 10) throw new Exception("Checksum has a value of 10. This is not a valid PZN barcode.");
            return (byte)result;
        }

        protected override string GetText()
        {
            if (CustomText == null || CustomText == "")
            {
                StringBuilder sb = new StringBuilder(Number.Length + 4);
                sb.Append("PZN-");
                sb.Append(Number);
                if (ChecksumAdd && ChecksumVisible)
                    sb.Append(Checksum);
                return sb.ToString();
            }
            return CustomText;
        }
    }
}
