using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class Barcode93 : SimpleBarcode01
    {
        protected static byte[][] Patterns;

        protected static Hashtable Dictionary;

        static Barcode93()
        {
            // Fixed at 47 entries; a table with more lines overflows Patterns.
            Patterns = new byte[47][];
            Dictionary = new Hashtable(47);

            Init("Code93.txt");
        }

        public Barcode93()
        {
        }

        private static readonly byte[] patternPrefix = new byte[] { 1, 0, 1, 0, 1, 1, 1, 1, 0 };
        private static readonly byte[] patternSufix = new byte[] { 1, 0, 1, 0, 1, 1, 1, 1, 0, 1 };

        private static void Init(string dic)
        {
            byte i = 0;
            foreach (string s in TableLoader.ReadResourceLines(dic))
            {
                // Each line has the symbol char at 0 and nine module digits from position 2. Line
                // order gives the stored value. A repeated char makes Hashtable.Add throw.
                Dictionary.Add(s[0], i);
                Patterns[i] = TableLoader.ToDigitBytes(s.Substring(2, 9));
                i++;
            }
        }

        #region SimpleBarcode

        protected override void CreateBarcodeData(String number)
        {
            BarcodeData = new byte[number.Length];
            for (int i = 0; i < number.Length; i++)
            {
                if (!Dictionary.Contains(number[i]))
                    throw new InvalidCharactersException("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%!#&@");

                BarcodeData[i] = (byte)Dictionary[number[i]];
            }
            base.CreateBarcodeData(number);
        }

        protected override byte[] GetBars()
        {
            // Start is 9 modules, each value 9, and stop 10 (9 plus the termination bar). 3 values
            // give (3 + 2) * 9 + 1 = 46.
            byte[] Bars = new byte[(BarcodeData.Length + 2)             // All Barcodes with start and stop
                                       * 9              // Pattern=9 wide bandwidths
                                       + 1];             // Termination Pattern               

            int idx = 0;

            Converter.AddArray(Bars, ref idx, patternPrefix);

            for (int i = 0; i < BarcodeData.Length; i++)
            {
                byte pattern = BarcodeData[i];
                Converter.AddArray(Bars, ref idx, Patterns[pattern]);
            }

            Converter.AddArray(Bars, ref idx, patternSufix);

            return Bars;
        }

        protected override void AddChecksum()
        {
            ModulusChecksum ck = new ModulusChecksum(BarcodeData);
            // k includes c, so c must be computed first. Both are below 47 and index the same
            // 47-char list used for input.
            byte c = ck.ComputeWeightedChecksum(20, 1, 0, 47);
            byte k = ck.ComputeWeightedChecksum(15, 2, c, 47);

            Checksum = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%!#&@"[c].ToString()
                     + "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%!#&@"[k].ToString();

            // The two check values go after the data as raw values, bypassing the character
            // lookup.
            byte[] oldBarcodeData = BarcodeData;
            BarcodeData = new byte[oldBarcodeData.Length + 2];
            oldBarcodeData.CopyTo(BarcodeData, 0);
            BarcodeData[BarcodeData.Length - 2] = c;
            BarcodeData[BarcodeData.Length - 1] = k;
        }

        #endregion
    }
}
