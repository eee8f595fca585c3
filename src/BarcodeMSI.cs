/*
 * Encodes a digit string as MSI narrow/wide bar characters. GetBars surrounds each digit's pattern
 * from MSI.txt with start and end separators. CalculateChecksum produces a modulo-10 check digit,
 * and AddChecksum appends it to BarcodeData.
 */
using System;
using System.Collections.Generic;
using Jalmetix.Barcode.Common;
using Jalmetix.Barcode.Renderers;

namespace Jalmetix.Barcode
{
    public class BarcodeMSI : SimpleBarcodeNW
    {
        /// <summary>
        /// Filled once by the static constructor and keyed by digit value. Each entry is the string
        /// of bar characters for that digit.
        /// </summary>
        private static Dictionary<byte, string> patterns;
        private static char[] SeparatorStart = new char[2] { 'w', 'n' };
        private static char[] SeparatorEnd = new char[3] { 'n', 'w', 'n' };
        private static string validNumbers = "0123456789";

        static BarcodeMSI()
        {
            patterns = TableLoader.ToStringMap("MSI.txt");
        }

        protected override void CreateBarcodeData(string number)
        {
            BarcodeData = DigitConverter.ToIndexes(number, validNumbers);
            base.CreateBarcodeData(number);
        }

        protected override char[] GetBars()
        {
            int length = 0;
            length += SeparatorStart.Length;
            length += SeparatorEnd.Length;
            // This sizing relies on every MSI.txt entry being exactly eight characters long.
            length += BarcodeData.Length * 8;

            char[] result = new char[length];
            int pos = 0;
            for (int i = 0; i < SeparatorStart.Length; i++) result[pos++] = SeparatorStart[i];
            for (int i = 0; i < BarcodeData.Length; i++)
            {
                string syms = patterns[BarcodeData[i]];
                for (int j = 0; j < syms.Length; j++) result[pos++] = syms[j];
            }
            for (int i = 0; i < SeparatorEnd.Length; i++) result[pos++] = SeparatorEnd[i];
            return result;
        }

        protected override void AddChecksum()
        {
            byte x = CalculateChecksum();
            Checksum = validNumbers[x].ToString();
            BarcodeData = Converter.AddByteToArray(BarcodeData, x);
        }

        public byte CalculateChecksum()
        {
            // Each entry is the digit sum of twice its index; for example, 7 doubles to 14, giving
            // 1+4=5.
            int[] doubledDigitSums = new int[10] { 0, 2, 4, 6, 8, 1, 3, 5, 7, 9 };
            int result = 0;
            bool step = false;
            // Digits are taken from the right end, and the rightmost is doubled. For example,
            // 1,2,3,4 gives 8+3+4+1=16, 16%10=6 and 10-6=4.
            for (int i = 0; i < BarcodeData.Length; i++)
            {
                int x = BarcodeData[BarcodeData.Length - i - 1];
                if (!step) result += doubledDigitSums[x];
                else result += x;
                step = !step;
            }
            result %= 10;
            result = 10 - result;

            if (result == 10) return 0;
            else return (byte)result;
        }
    }
}
