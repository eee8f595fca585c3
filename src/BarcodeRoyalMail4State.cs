/*
 * Encodes letters and digits as four-state bars. Each character's index selects a pattern from
 * 4State.txt. GetBarcode frames the patterns with start and end symbols that subclasses may
 * replace, and MultiHeightBarElement draws the result. AddChecksum derives a check character from
 * the patterns themselves and appends that character's index.
 */
using System;
using System.Collections.Generic;
using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class BarcodeRoyalMail4State : SimpleBarcode
    {
        private static Dictionary<byte, byte[]> patterns;
        private static string validNumbers = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        protected virtual byte[] GetStartSymbol() { return new byte[1] { 1 }; }
        /// <summary>
        /// Returns one element holding 0, whereas the start symbol holds 1.
        /// </summary>
        protected virtual byte[] GetEndSymbol() { return new byte[1]; }
        /// <summary>
        /// In AddChecksum, the row is chosen by x % 6 and the column by y % 6.
        /// </summary>
        private static char[,] checkTable = new char[,] {
            { 'Z', 'U', 'V', 'W', 'X', 'Y' },
            { '5', '0', '1', '2', '3', '4' },
            { 'B', '6', '7', '8', '9', 'A' },
            { 'H', 'C', 'D', 'E', 'F', 'G' },
            { 'N', 'I', 'J', 'K', 'L', 'M' },
            { 'T', 'O', 'P', 'Q', 'R', 'S' }
        };

        static BarcodeRoyalMail4State()
        {
            patterns = TableLoader.ToByteArrayMap("4State.txt");
        }

        protected override void CreateBarcodeData(string number)
        {
            BarcodeData = DigitConverter.ToIndexes(number, validNumbers);
            base.CreateBarcodeData(number);
        }

        protected override void AddChecksum()
        {
            int x = 0;
            int y = 0;
            for (int i = 0; i < BarcodeData.Length; i++)
            {
                byte[] character = patterns[BarcodeData[i]];
                // Only the first length-1 elements of each pattern are weighed, with weights 4, 2
                // and 1. A value of 0 or 1 adds to x, and a value of 0 or 2 adds to y.
                for (int j = 0; j < character.Length - 1; j++)
                {
                    int p = 0;
                    switch (j)
                    {
                        case 0: p = 4; break;
                        case 1: p = 2; break;
                        case 2: p = 1; break;
                    }

                    if (character[j] == 0 || character[j] == 1) x += p;
                    if (character[j] == 0 || character[j] == 2) y += p;
                }
            }
            // Example: x=13 and y=20 select row 1, column 2, which is the character '1'; its index
            // 1 is appended.
            char checkchar = checkTable[x % 6, y % 6];
            byte barcodetableval = (byte)validNumbers.IndexOf(checkchar);
            BarcodeData = Converter.AddByteToArray(BarcodeData, barcodetableval);
            Checksum = checkchar.ToString();
        }

        private byte[] GetBarcode()
        {
            byte[] start = GetStartSymbol();
            byte[] end = GetEndSymbol();
            // Four elements per character; the total assumes each table pattern has that length.
            byte[] result = new byte[start.Length + BarcodeData.Length * 4 + end.Length];
            int pos = 0;

            Converter.AddArray(result, ref pos, start);
            for (int i = 0; i < BarcodeData.Length; i++)
            {
                Converter.AddArray(result, ref pos, patterns[BarcodeData[i]]);
            }
            Converter.AddArray(result, ref pos, end);

            return result;
        }

        protected override Renderers.IRenderer GetIRenderer(int x, int y, int narrowBarWidth, int ratio, int height)
        {
            return new MultiHeightBarElement(GetBarcode(), x, y, narrowBarWidth, height);
        }
    }
}
