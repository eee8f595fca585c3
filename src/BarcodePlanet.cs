/*
 * Produces a bar sequence drawn by HalfHeightBarElement. Each digit becomes an index that picks
 * its pattern from Planet.txt. GetBarcode frames the patterns between one-element start and end
 * marks. AddChecksum can append a modulo-10 check digit.
 */
using System;
using System.Collections.Generic;
using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class BarcodePlanet : SimpleBarcode
    {
        private static Dictionary<byte, byte[]> patterns;
        private static byte[] Start = new byte[1] { 1 };
        /// <summary>
        /// End refers to the same array as Start, so both marks are the single element 1.
        /// </summary>
        private static byte[] End = Start;
        private static string validNumbers = "0123456789";

        static BarcodePlanet()
        {
            patterns = TableLoader.ToByteArrayMap("Planet.txt");
        }

        protected override void CreateBarcodeData(string number)
        {
            BarcodeData = DigitConverter.ToIndexes(number, validNumbers);
            base.CreateBarcodeData(number);
        }

        private byte[] GetBarcode()
        {
            int length =0;

            length += Start.Length;
            length += End.Length;
            // The five-per-digit sizing assumes every Planet.txt entry has exactly five elements.
            length += BarcodeData.Length * 5;

            byte[] result = new byte[length];
            int pos = 0;

            Converter.AddArray(result, ref pos, Start);
            for (int i = 0; i < BarcodeData.Length; i++)
            {
                byte[] pat = patterns[BarcodeData[i]];
                for (int j = 0; j < pat.Length; j++) result[pos++] = pat[j];
            }
            Converter.AddArray(result, ref pos, End);

            return result;
        }

        protected override void AddChecksum()
        {
            byte x = CalculateChecksum();
            BarcodeData = Converter.AddByteToArray(BarcodeData, x);
            Checksum = validNumbers[x].ToString();
        }

        public byte CalculateChecksum()
        {
            ModulusChecksum ca = new ModulusChecksum(BarcodeData);
            int result = ca.ComputeSumChecksum(10);

            // The modulus result is turned into its complement to 10. For example, 3 becomes 7,
            // and 0 gives 10, which is returned as 0.
            result = 10 - result;

            if (result == 10) return 0;
            else return (byte)result;
        }


        protected override Renderers.IRenderer GetIRenderer(int x, int y, int narrowBarWidth, int ratio, int height)
        {
            return new HalfHeightBarElement(GetBarcode(), x, y, narrowBarWidth, height);
        }
    }
}
