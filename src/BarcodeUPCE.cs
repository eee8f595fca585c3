/*
 * Draws an 8-digit UPC-E symbol. The first digit must be 0 or 1, and the last digit is taken as
 * given. The six middle digits are encoded with left-hand patterns whose odd or even choice comes
 * from NumSystem. CreateChildren places the first digit's text in the left quiet zone, then the
 * start guard, the six data digits with their text, the closing guard, and the last digit in the
 * right quiet zone.
 */
using System;
using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class BarcodeUPCE : BaseBarcode
    {
        private static byte[] StartSymbol = new byte[3] { 1, 0, 1 };
        private static byte[] MiddleSymbol = new byte[6] { 0, 1, 0, 1, 0, 1 };

        /// <summary>
        /// There is one row per value of the last digit and one column per data digit. A 1 selects
        /// LeftOddSymbol and a 0 selects LeftEvenSymbol.
        /// </summary>
        private static byte[,] NumSystem = new byte[,] {
            { 0,0,0,1,1,1 },
            { 0,0,1,0,1,1 },
            { 0,0,1,1,0,1 },
            { 0,0,1,1,1,0 },
            { 0,1,0,0,1,1 },
            { 0,1,1,0,0,1 },
            { 0,1,1,1,0,0 },
            { 0,1,0,1,0,1 },
            { 0,1,0,1,1,0 },
            { 0,1,1,0,1,0 }
        };

        protected override void CreateBarcodeData(string number)
        {
            DigitConverter.ValidateLength(number, 8, -1, false);
            if (CustomText != null && CustomText.Length != 8) throw new InvalidLengthException("CustomText must be 8 characters long.");
            
            byte[] data = DigitConverter.ToDigits(number);

            if (data[0] != 0 && data[0] != 1) throw new Exception("Encoding system (first char) must be 0 or 1.");

            BarcodeData = data;
            base.CreateBarcodeData(number);
        }

        private byte[] CreateBarBytes()
        {
            int checksumvalue = BarcodeData[7];
            byte[] result = new byte[7 * 6];
            int pos = 0;
            for (int i = 1; i < 7; i++)
            {
                int parity = NumSystem[checksumvalue, i - 1];

                // Number system 1 flips every parity. For example, with last digit 3 the row
                // 0,0,1,1,1,0 makes digits 1, 2 and 6 even under system 0 but odd under system 1.
                if (BarcodeData[0] == 1)
                    parity = 1 - parity;

                int x = BarcodeData[i];
                byte[] pattern;
                if (parity == 0) pattern = LeftEvenSymbol[x];
                else pattern = LeftOddSymbol[x];
                Converter.AddArray(result, ref pos, pattern);
            }
            return result;
        }

        protected override void CreateChildren()
        {
            string num = GetText();

            // The lengths are checked again here because GetText may return CustomText, and the
            // layout indexes eight characters.
            if (BarcodeData.Length != 8) throw new InvalidLengthException("Number must be 8 characters long.");
            if (num.Length != 8) throw new InvalidLengthException("CustomText must be 8 characters long.");

            int h = _TextHeight;
            int y = Height - h / 2;

            Children.Clear();

            int pos = 0;
            TextElement c0 = new TextElement(num[0].ToString(), pos, Height - h, LeftQuietZone, h);
            pos += LeftQuietZone;
            BinaryBarElement c1 = new BinaryBarElement(StartSymbol, pos, 0, NarrowBarWidth, y);
            pos += c1.GetWidth();

            BinaryBarElement c2 = new BinaryBarElement(CreateBarBytes(), pos, 0, NarrowBarWidth, Height - h);
            TextElement c2t = new TextElement(num.Substring(1, 6), pos, Height - h, c2.GetWidth(), h);
            pos += c2.GetWidth();

            // MiddleSymbol, with six elements, is the only guard after the data; no separate end
            // symbol follows.
            BinaryBarElement c3 = new BinaryBarElement(MiddleSymbol, pos, 0, NarrowBarWidth, y);
            
            pos += c3.GetWidth();
          
            TextElement c4 = new TextElement(num.Substring(7), pos, Height - h, RightQuietZone, h);

            Children.Add(c0);
            Children.Add(c1);
            Children.Add(c2);
            Children.Add(c2t);
            Children.Add(c3);
            Children.Add(c4);
        }

        /// <summary>
        /// No digit is appended; the caller supplies all eight digits.
        /// </summary>
        protected override void AddChecksum() { }

    }
}
