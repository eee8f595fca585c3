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
            Validator.ValidateNumber(number, 8, 7, ChecksumAdd);
            if (CustomText != null && CustomText.Length != 8) throw new InvalidLengthException("CustomText must be 8 characters long.");

            BarcodeData = Converter.ToInt(number);
            base.CreateBarcodeData(number);
        }

        private byte[] CreateLeftBytes()
        {
            byte[] result = new byte[7 * 4];
            int pos = 0;
            for (int i = 0; i < 4; i++)
            {
                byte [] pom = LeftOddSymbol[BarcodeData[i]];
                Converter.AddArray(result, ref pos, pom);
            }
            return result;
        }

        private byte[] CreateRightBytes()
        {
            byte[] result = new byte[7 * 4];
            int pos = 0;
            for (int i = 4; i < 8; i++)
            {
                byte [] pom = RightEvenSymbol[BarcodeData[i]];
                Converter.AddArray(result, ref pos, pom);
            }
            return result;
        }

        protected override void CreateChildren()
        {
            string num = GetText();

            int h = TextHeight;
            int y = Height - h / 2;

            Children.Clear();

            int pos = LeftQuietZone;
            Renderers.BarRenderer c1 = new Renderers.BarRenderer(StartSymbol, pos, 0, NarrowBarWidth, y);
            pos += c1.GetWidth();

            Renderers.BarRenderer c2 = new Renderers.BarRenderer(CreateLeftBytes(), pos, 0, NarrowBarWidth, Height - h);
            Renderers.TextRenderer c2t = new Renderers.TextRenderer(num.Substring(0, 4), pos, Height - h, c2.GetWidth(), h);
            pos += c2.GetWidth();
        
            Renderers.BarRenderer c3 = new Renderers.BarRenderer(MiddleSymbol, pos, 0, NarrowBarWidth, y);
            pos += c3.GetWidth();

            Renderers.BarRenderer c4 = new Renderers.BarRenderer(CreateRightBytes(), pos, 0, NarrowBarWidth, Height - h);
            Renderers.TextRenderer c4t = new Renderers.TextRenderer(num.Substring(4), pos, Height - h, c2.GetWidth(), h);
            pos += c2.GetWidth();

            Renderers.BarRenderer c5 = new Renderers.BarRenderer(EndSymbol, pos, 0, NarrowBarWidth, y);
            pos += c5.GetWidth();

            Renderers.TextRenderer c6 = new Renderers.TextRenderer(' ', pos, Height - h, RightQuietZone, h);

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
            BarcodeData = Converter.AddByteToArray(BarcodeData, (byte)x);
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
            result %= 10;
            result = 10 - result;

            if (result == 10) return 0;
            else return (byte)result;
        }
    }
}
