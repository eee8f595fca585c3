/*
 * Encodes a 10-digit number with interleaved 2 of 5 and computes its own check digit. The number
 * is shown as five digits, a hyphen and four digits, optionally followed by a hyphen and the check
 * digit.
 */
using System.Text;
using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class BarcodeOPC : BarcodeI2of5
    {
        protected override void CreateBarcodeData(string number)
        {
            DigitConverter.ValidateLength(number, 10, 9, ChecksumAdd);
            base.CreateBarcodeData(number);
        }

        public override byte CalculateChecksum()
        {
            int result = 0;

            // Digits at even indexes are doubled and replaced by their digit sum. For example,
            // 1..9 gives 2+2+6+4+1+6+5+8+9=43, 43%10=3 and 10-3=7.
            for (int i = 0; i < BarcodeData.Length; i++)
            {
                int val = BarcodeData[i];
                if (i % 2 == 0)
                {
                    val *= 2;
                    if (val >= 10)
                    {
                        result++;
                        val %= 10;
                    }
                }
                result += val;
            }

            result %= 10;
            result = 10 - result;

            if (result == 10) return 0;
            else return (byte)result;
        }


        protected override string GetText()
        {
            if (CustomText == null || CustomText == "")
            {
                StringBuilder sb = new StringBuilder(Number.Length + 2);
                sb.Append(Number.Substring(0, 5));
                sb.Append('-');
                sb.Append(Number.Substring(5, 4));

                if (ChecksumVisible)
                {
                    sb.Append('-');
                    // Without ChecksumAdd, the tenth character the caller supplied is shown in the
                    // check digit position.
                    if (ChecksumAdd)
                        sb.Append(Checksum);
                    else
                        sb.Append(Number[9]);
                }
                return sb.ToString();
            }
            return CustomText;
        }

    }
}
