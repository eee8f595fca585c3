using System;
using System.Collections.Generic;
using Jalmetix.Barcode.Common;
using System.Xml.Serialization;

namespace Jalmetix.Barcode
{
    /// <summary>
    /// Code 11 bars as 'n'/'w' element widths. Each data value maps to a 5-element pattern from the
    /// Code11 table.
    /// </summary>
    public class Barcode11 : SimpleBarcodeNW
    {
        private static Dictionary<byte, String> Patterns;
        private static char[] patternPrefix = new char[] { 'n', 'n', 'w', 'w', 'n' };
        /// <summary>
        /// Start and stop share one array, so editing either one changes both.
        /// </summary>
        private static char[] patternSufix = patternPrefix;
        private static string Chars;

        static Barcode11()
        {
            Chars = "0123456789-";
            Patterns = TableLoader.ToStringMap("Code11.txt");
        }

        public Barcode11()
        {
        }

        protected override void CreateBarcodeData(String number)
        {
            // Each input char becomes its position in Chars, so '-' becomes 10.
            BarcodeData = DigitConverter.ToIndexes(number, Chars);
            base.CreateBarcodeData(number);
        }

        protected override char[] GetBars()
        {
            // The size assumes 5 elements per pattern, plus one narrow gap after the start and
            // after each character. For 3 characters that is 5 + 5 + 15 + 4 = 29.
            char[] Bars = new char[0 + patternPrefix.Length + patternSufix.Length
            + BarcodeData.Length * 5 //5characters per byte
            + (BarcodeData.Length + 1) //1 n after each character
            ];

            int idx = 0;

            for (int i = 0; i < patternPrefix.Length; i++)
                Bars[idx++] = patternPrefix[i];

            Bars[idx++] = 'n';
            for (int i = 0; i < BarcodeData.Length; i++)
            {
                string c = Patterns[BarcodeData[i]];
                for (int j = 0; j < c.Length; j++)
                    Bars[idx++] = c[j];
                Bars[idx++] = 'n';
            }

            for (int i = 0; i < patternSufix.Length; i++)
                Bars[idx++] = patternSufix[i];

            return Bars;
        }

        private void CalculateDoubleChecksumByModulus11()
        {
            ModulusChecksum ck = new ModulusChecksum(BarcodeData);
            // c must be computed first because k takes it as its third argument. Both must stay
            // below 11 to index Chars.
            byte c = ck.ComputeWeightedChecksum(10, 1, 0, 11);
            byte k = ck.ComputeWeightedChecksum(9, 2, c, 11);

            byte[] oldBarcodeData = BarcodeData;
            BarcodeData = new byte[oldBarcodeData.Length + 2];
            oldBarcodeData.CopyTo(BarcodeData, 0);
            BarcodeData[BarcodeData.Length - 2] = c;
            BarcodeData[BarcodeData.Length - 1] = k;

            Checksum = Chars[c].ToString() + Chars[k].ToString();
        }

        private void CalculateSimpleChecksumByModulus11()
        {
            ModulusChecksum ck = new ModulusChecksum(BarcodeData);
            byte c = ck.ComputeWeightedChecksum(10, 1, 0, 11);

            BarcodeData = Converter.AddByteToArray(BarcodeData, c);

            Checksum = Chars[c].ToString();
        }

        protected override void AddChecksum()
        {
            // Eleven or more characters get two check characters; shorter input gets one.
            if (Number.Length >= 11)
                CalculateDoubleChecksumByModulus11();
            else
                CalculateSimpleChecksumByModulus11();
        }
    }
}
