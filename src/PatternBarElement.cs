/*
 * Draws a wide/narrow pattern with one element per char: 'w' is ratio narrow widths wide and any
 * other char is one narrow width. Elements alternate bar and space, starting with a bar.
 */
using System.Drawing;
using Jalmetix.Barcode;

class PatternBarElement : BarElement
{
    private char[] pattern;
    public int WideWidth { get { return base.NarrowWidth * ratio; } }

    /// <summary>
    /// For the pattern n,w,n at NarrowWidth 2 and ratio 3, the width is 2+6+2 = 10.
    /// </summary>
    public override int GetWidth()
    {
        int width_out=0;

        for (int index = 0; index < pattern.Length; index++)
        {
            width_out += GetBarWidth(pattern[index]);
        }

        return width_out;
    }

    /// <summary>
    /// Defaults to 2, but the only constructor overwrites it.
    /// </summary>
    private int ratio = 2;

    public PatternBarElement(char[] data, int x, int y, int narrowBarWidth, int ratio, int height) : base(x,y,height)
    {
        pattern = data;
        base.NarrowWidth = narrowBarWidth;
        this.ratio = ratio;
    }

    private int GetBarWidth(char element)
    {
        if (element == 'w')
        {
            return WideWidth;
        }
        else
        {
            return base.NarrowWidth;
        }
    }

    public override void Render(Graphics g, int posX, int posY, BaseBarcode parent)
    {
        bool isBar = true;
        int _barWidth;

        int _x = X + posX;

        using (SolidBrush brush = new SolidBrush(parent.BarColor))
        {
            for (int index = 0; index < pattern.Length; index++)
            {
                _barWidth = GetBarWidth(pattern[index]);

                // Even indexes are filled and odd ones only advance x, so the first element is
                // always drawn as a bar.
                if (isBar)
                {
                    g.FillRectangle(brush, _x, Y + posY, _barWidth, Height);
                }

                _x += _barWidth;
                isBar = !isBar;
            }
        }
    }
}
