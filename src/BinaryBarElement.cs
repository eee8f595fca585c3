/*
 * Draws a run of equal-width modules: each byte of data is one module NarrowWidth wide, filled
 * with the parent's bar colour when nonzero and left blank when zero.
 */
using System.Drawing;
using Jalmetix.Barcode;

class BinaryBarElement : BarElement
{   
    private byte[] data;

    public override int GetWidth()
    {
        // Every byte counts, bar or space, so 11 modules at NarrowWidth 2 span 22.
        return data.Length * base.NarrowWidth;
    }

    public override void Render(Graphics g, int posX, int posY, BaseBarcode parent)
    {
        int barX = X + posX;

        using (SolidBrush brush = new SolidBrush(parent.BarColor))
        {
            for (int index = 0; index < data.Length; index++) // 0 --> Draw a space
            {
                if (data[index] != 0)
                {
                    g.FillRectangle(brush, barX, Y + posY, base.NarrowWidth, Height);
                }
                barX += base.NarrowWidth;
            }
        }
    }

    public BinaryBarElement(byte[] data, int x, int y, int narrowBarWidth, int height)
        : base(x, y, height)
    {
        this.data = data;
        base.NarrowWidth = narrowBarWidth;
    }
}
