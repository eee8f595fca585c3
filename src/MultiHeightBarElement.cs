/*
 * Draws one bar per data byte at one of four heights, with bars two narrow widths apart: Full
 * spans the whole height, Top drops the lower third, Bottom drops the upper third and Middle drops
 * both.
 */
using System.Drawing;
using Jalmetix.Barcode;

class MultiHeightBarElement : BarElement
{
    private const byte Full = 0;
    private const byte Top = 1;
    private const byte Bottom = 2;
    private const byte Middle = 3;

    private byte[] data;

    public override int GetWidth()
    {
        return (data.Length * 2 - 1) * base.NarrowWidth; // data.Length:Encoded Chars + (data.Length-1):Separators
    }

    public override void Render(Graphics g, int posX, int posY, BaseBarcode parent)
    {
        // The third is truncated, so with Height 10 it is 3: Top and Bottom bars are 7 tall, and a
        // Middle bar is 4 tall and starts 3 down.
        int _height = (int)(Height / 3f);
        int _x = X + posX;

        using (SolidBrush brush = new SolidBrush(parent.BarColor))
        {
            for (int index = 0; index < data.Length; index++, _x += 2 * base.NarrowWidth)
            {
                // Byte values above 3 match no case and leave an empty slot, but x still advances
                // in the loop header.
                switch (data[index])
                {
                    case Full:
                        g.FillRectangle(brush, _x, Y + posY, base.NarrowWidth, Height);
                        break;

                    case Top:
                        g.FillRectangle(brush, _x, Y + posY, base.NarrowWidth, Height - _height);
                        break;

                    case Bottom:
                        g.FillRectangle(brush, _x, Y + posY + _height, base.NarrowWidth, Height - _height);
                        break;

                    case Middle:
                        g.FillRectangle(brush, _x, Y + posY + _height, base.NarrowWidth, Height - 2 * _height);
                        break;
                }
            }
        }
    }

    public MultiHeightBarElement(byte[] data, int x, int y, int narrowBarWidth, int height)
        : base(x, y, height)
    {
        this.data = data;
        base.NarrowWidth = narrowBarWidth;
    }
}
