/*
 * Encodes an 18-digit number with the Code 128 base. By default it displays the number in
 * dot-separated groups of 2, 2, 6 and 8 digits.
 */
using System.Text;
using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class BarcodeSwissPostParcel : Barcode128
    {
        private static string validNumbers = "0123456789";

        protected override void CreateBarcodeData(string number)
        {
            DigitConverter.ValidateLength(number, 18, -1, false);
            DigitConverter.ToIndexes(number, validNumbers);
            base.CreateBarcodeData(number);
        }

        protected override string GetText()
        {
            if (CustomText == null || CustomText == "")
            {
                // The capacity allows for the three dots. The substrings assume exactly 18
                // characters, which CreateBarcodeData requires.
                StringBuilder sb = new StringBuilder(Number.Length + 3);
                sb.Append(Number.Substring(0, 2));
                sb.Append('.');
                sb.Append(Number.Substring(2, 2));
                sb.Append('.');
                sb.Append(Number.Substring(4, 6));
                sb.Append('.');
                sb.Append(Number.Substring(10, 8));
                return sb.ToString();
            }
            return CustomText;
        }
    }
}
