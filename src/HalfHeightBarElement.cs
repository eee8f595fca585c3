/*
 * Draws a row of bars with one bar per data byte: ShortBar (0) draws only the lower half and any
 * other value draws a full-height bar. Bars are spaced two narrow widths apart, so a blank gap of
 * one narrow width sits between them.
 */
using System.Drawing;
using Jalmetix.Barcode;

class HalfHeightBarElement : BarElement
{
    private const byte ShortBar = 0;

    private byte[] data;

    public override int GetWidth()
    {
        // For 5 bars at NarrowWidth 1 there are 5 bars plus 4 gaps, giving a width of 9.
        return (data.Length * 2 - 1) * base.NarrowWidth; // data.Length:Encoded Chars + (data.Length-1):Separators
    }

    public override void Render(Graphics g, int posX, int posY, BaseBarcode parent)
    {
        // Integer halving puts the odd extra pixel into the short bar: with Height 11 it starts 5
        // down and is 6 tall.
        int _height = Height / 2;
        int _x = X + posX;

        using (SolidBrush brush = new SolidBrush(parent.BarColor))
        {
            for (int index = 0; index < data.Length; index++)
            {
                switch (data[index])
                {
                    case ShortBar:
                        g.FillRectangle(brush, _x, Y + posY+_height, base.NarrowWidth, Height-_height);
                        break;

                    default:
                        g.FillRectangle(brush, _x, Y + posY, base.NarrowWidth, Height);
                        break;
                }

                _x += 2 * base.NarrowWidth;
            }
        }
    }

    public HalfHeightBarElement(byte[] data, int x, int y, int narrowBarWidth, int height) : base(x,y,height)
    {
        this.data = data;
        base.NarrowWidth = narrowBarWidth;
    }
}
