/*
 * Encodes a 19-digit number through the Code 39 base without a check digit. By default it displays
 * the number as "ESN " followed by groups of 5, 6, 6 and 2 digits.
 */
using System;
using System.Text;
using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class BarcodeNumly : Barcode39
    {
        private static string validNumbers = "0123456789";

        protected override void CreateBarcodeData(string number)
        {
            // Only a length of 19 is accepted, and the substrings in GetText depend on that
            // length.
            DigitConverter.ValidateLength(number, 19, -1, false);
            BarcodeData = DigitConverter.ToIndexes(number, validNumbers);
        }

        protected override void AddChecksum()
        {
        }

        protected override string GetText()
        {
            if (CustomText == null || CustomText == "")
            {
                // The capacity covers the four-character prefix plus three hyphens.
                StringBuilder sb = new StringBuilder(Number.Length + 4 + 3);
                sb.Append("ESN ");
                sb.Append(Number.Substring(0, 5));
                sb.Append('-');
                sb.Append(Number.Substring(5, 6));
                sb.Append('-');
                sb.Append(Number.Substring(11, 6));
                sb.Append('-');
                sb.Append(Number.Substring(17, 2));
                return sb.ToString();
            }
            return CustomText;
        }
    }
}
