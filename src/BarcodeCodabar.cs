using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace Jalmetix.Barcode
{
    /// <summary>
    /// Class representing a barcode type Codabar.
    /// </summary>
    public class BarcodeCodabar : SimpleBarcodeNW
    {
        private static Dictionary<byte, String> Patterns;

        private static String startEndChars;
        private static String chars;

        static BarcodeCodabar()
        {
            startEndChars = "ABCD";
            chars = "0123456789-$:/.+ABCD";

            Patterns = TableLoader.ToStringMap("Codabar.txt");
        }

        /// <summary>
        /// Initializes a new instance of the BarcodeCodabar class.
        /// Creates new barcode corresponding to the specified data. 
        /// </summary>
        public BarcodeCodabar()
        {
        }

        #region SimpleBarcode

        protected override void CreateBarcodeData(String number)
        {
            // Checked before conversion; empty input throws on number[0].
            if (startEndChars.IndexOf(number[0]) == -1 || startEndChars.IndexOf(number[number.Length - 1]) == -1)
            {
                throw new Exception("Number must start and end with one of the characters: " + startEndChars + ".");
            }
            BarcodeData = DigitConverter.ToIndexes(number, chars);

            base.CreateBarcodeData(number);
        }

        protected override char[] GetBars()
        {
            // Seven elements per char and one gap between chars, with none after the last. 4 chars
            // give 28 + 3 = 31.
            char[] Bars = new char[0
            + (BarcodeData.Length * 7) //patterns for each character
            + (BarcodeData.Length - 1) //space between
            ];

            int idx = 0;

            for (int i = 0; i < BarcodeData.Length; i++)
            {
                string pattern = Patterns[BarcodeData[i]];
                for (int j = 0; j < pattern.Length; j++) Bars[idx++] = pattern[j];
                if (i != BarcodeData.Length - 1) Bars[idx++] = 'n';
            }

            return Bars;
        }

        #endregion

        protected override void AddChecksum()
        {
            ModulusChecksum ck = new ModulusChecksum(BarcodeData);
            // The complement makes the sum plus c a multiple of 16: a result of 5 gives 11, shown
            // as '$', and 0 stays 0 rather than 16. Since c is below 16, it is never a start or
            // stop char.
            int c = (16 - ck.ComputeSumChecksum(16)) % 16;
            Checksum = chars[c].ToString();

            byte[] newBarcodeData = new byte[BarcodeData.Length + 1];

            BarcodeData.CopyTo(newBarcodeData, 0);
            // The check value goes before the stop char, which moves to the end.
            newBarcodeData[newBarcodeData.Length - 2] = (byte)c;
            newBarcodeData[newBarcodeData.Length - 1] = BarcodeData[BarcodeData.Length - 1];

            BarcodeData = newBarcodeData;
        }

        protected override string GetText()
        {
            // An empty CustomText is treated like null.
            if (CustomText == null || CustomText == String.Empty)
            {
                if (ChecksumVisible)
                {
                    StringBuilder sb = new StringBuilder();
                    // Mirrors BarcodeData, with the check char shown just before the stop char.
                    // With ChecksumAdd off, the text is Number unchanged.
                    sb.Append(Number.Substring(0, Number.Length - 1));
                    if (ChecksumAdd)
                        sb.Append(Checksum);
                    sb.Append(Number[Number.Length - 1]);
                    return sb.ToString();
                }
                return Number;
            }
            return CustomText;
        }
    }
}
