/*
 * Draws an 8-digit EAN-8 symbol. CreateBarcodeData checks the number, turns it into digits and
 * hands it to the base class. CreateChildren lays out the guard bars, the two four-digit halves
 * and their text from left to right, advancing a single x position. The left half uses
 * LeftOddSymbol patterns and the right half RightEvenSymbol patterns, each seven modules wide,
 * between 3-module start and end guards and a 5-module middle guard. CalculateChecksum weighs the
 * first seven digits, and AddChecksum appends the result.
 */
using System;
using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class BarcodeEAN8 : BaseBarcode
    {
        private static byte[] StartSymbol = new byte[3] {1,0,1};
        private static byte[] MiddleSymbol = new byte[5] {0,1,0,1,0};
        private static byte[] EndSymbol = new byte[3] {1,0,1};

        protected override void CreateBarcodeData(string number)
        {
            DigitConverter.ValidateLength(number, 8, 7, ChecksumAdd);
            // CustomText must also be 8 characters, because CreateChildren splits the displayed
            // text 4 and 4 under the two halves.
            if (CustomText != null && CustomText.Length != 8) throw new InvalidLengthException("CustomText must be 8 characters long.");

            BarcodeData = DigitConverter.ToDigits(number);
            base.CreateBarcodeData(number);
        }

        private byte[] CreateLeftBytes()
        {
            // Four digits at seven modules each give 28 elements; CreateRightBytes uses the same
            // sizing.
            byte[] result = new byte[7 * 4];
            int pos = 0;
            for (int i = 0; i < 4; i++)
            {
                byte [] pattern = LeftOddSymbol[BarcodeData[i]];
                Converter.AddArray(result, ref pos, pattern);
            }
            return result;
        }

        private byte[] CreateRightBytes()
        {
            byte[] result = new byte[7 * 4];
            int pos = 0;
            for (int i = 4; i < 8; i++)
            {
                byte [] pattern = RightEvenSymbol[BarcodeData[i]];
                Converter.AddArray(result, ref pos, pattern);
            }
            return result;
        }

        protected override void CreateChildren()
        {
            string num = GetText();

            // Guard bars get height Height - h/2, so they reach halfway into the text band, while
            // data bars stop at Height - h, above the text.
            int h = _TextHeight;
            int y = Height - h / 2;

            Children.Clear();

            int pos = LeftQuietZone;
            BinaryBarElement c1 = new BinaryBarElement(StartSymbol, pos, 0, NarrowBarWidth, y);
            pos += c1.GetWidth();

            BinaryBarElement c2 = new BinaryBarElement(CreateLeftBytes(), pos, 0, NarrowBarWidth, Height - h);
            TextElement c2t = new TextElement(num.Substring(0, 4), pos, Height - h, c2.GetWidth(), h);
            pos += c2.GetWidth();
        
            BinaryBarElement c3 = new BinaryBarElement(MiddleSymbol, pos, 0, NarrowBarWidth, y);
            pos += c3.GetWidth();

            BinaryBarElement c4 = new BinaryBarElement(CreateRightBytes(), pos, 0, NarrowBarWidth, Height - h);
            TextElement c4t = new TextElement(num.Substring(4), pos, Height - h, c2.GetWidth(), h);
            pos += c2.GetWidth();

            BinaryBarElement c5 = new BinaryBarElement(EndSymbol, pos, 0, NarrowBarWidth, y);
            pos += c5.GetWidth();

            // A blank text element spans the right quiet zone, so that space is also occupied by
            // an element.
            TextElement c6 = new TextElement(" ", pos, Height - h, RightQuietZone, h);

            Children.Add(c1);
            Children.Add(c2);
            Children.Add(c2t);
            Children.Add(c3);
            Children.Add(c4);
            Children.Add(c4t);
            Children.Add(c5);
            Children.Add(c6);
        }

        protected override void AddChecksum()
        {
            byte x = CalculateChecksum();
            BarcodeData = Converter.AddByteToArray(BarcodeData, x);
            // The second call reads only indexes 0 to 6, so it returns the same digit that was
            // just appended.
            Checksum = CalculateChecksum().ToString();
        }

        public byte CalculateChecksum()
        {
            int result = 0;
            for (int i = 0; i < 7; i++)
            {
                int val = BarcodeData[i];
                if (i % 2 == 0) val *= 3;
                result += val;
            }
            // Example: 7351353 gives 3*(7+5+3+3)=54 plus 3+1+5=9, a total of 63. Then 63%10=3 and
            // 10-3=7. A total ending in 0 gives 0.
            result %= 10;
            result = 10 - result;

            if (result == 10) return 0;
            else return (byte)result;
        }
    }
}
