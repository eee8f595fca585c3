using System;
using System.Collections.Generic;
using Jalmetix.Barcode.Common;
using System.Xml.Serialization;

namespace Jalmetix.Barcode
{
    /// <summary>
    /// Class representing a barcode type Code39.
    /// </summary>
    public class Barcode39 : SimpleBarcodeNW
    {
        private static readonly Dictionary<byte, String> Patterns;
        private static readonly char[] patternPrefix = new char[] { 'n', 'w', 'n', 'n', 'w', 'n', 'w', 'n', 'n' };
        private static readonly char[] patternSufix = new char[] { 'n', 'w', 'n', 'n', 'w', 'n', 'w', 'n', 'n' };

        static Barcode39()
        {
            Patterns = TableLoader.ToStringMap("Code39.txt");

        }

        /// <summary>
        /// Initializes a new instance of the Barcode39 class.
        /// Creates new barcode corresponding to the specified data. 
        /// </summary>
        public Barcode39()
        {
        }

        #region SimpleBarcode

        protected override void CreateBarcodeData(String number)
        {
            // A char's value is its position in this list; the check character is read from the
            // same list.
            BarcodeData = DigitConverter.ToIndexes(number, "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%");
            base.CreateBarcodeData(number);
        }

        protected override char[] GetBars()
        {
            // Start and stop take 9 each, every char takes 9, and there is one narrow gap after
            // the start and after each char. 2 chars give 9 + 9 + 18 + 3 = 39.
            char[] Bars = new char[0
                + patternPrefix.Length
                + patternSufix.Length
                                    + BarcodeData.Length * 9 // 9 elements per char
                + (BarcodeData.Length + 1) // narrow space between each pattern
                ];

            int idx = 0;

            for (int i = 0; i < patternPrefix.Length; i++)
                Bars[idx++] = patternPrefix[i];

            Bars[idx++] = 'n';
            for (int i = 0; i < BarcodeData.Length; i++)
            {
                string pattern = Patterns[BarcodeData[i]];
                // Only the first 9 chars of each pattern are read; a shorter pattern throws.
                for (int j = 0; j < 9; j++) Bars[idx++] = pattern[j];
                Bars[idx++] = 'n'; // space between
            }

            for (int i = 0; i < patternSufix.Length; i++)
                Bars[idx++] = patternSufix[i];

            return Bars;
        }
        
        protected override void AddChecksum()
        {
            // Computed before appending, so it covers only the data.
            byte checksum = CalculateChecksum();
            Checksum = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%"[checksum].ToString();
            BarcodeData = Converter.AddByteToArray(BarcodeData, checksum);
        }

        #endregion

        public byte CalculateChecksum()
        {
            int sum = 0;
            for (int i = 0; i < BarcodeData.Length; i++)
            {
                sum += BarcodeData[i];
            }

            // Plain sum mod 43: "AB" gives 10 + 11 = 21, shown as 'L'. Called after AddChecksum,
            // the sum also includes the check value.
            return (byte)(sum % 43);
        }

    }
}
