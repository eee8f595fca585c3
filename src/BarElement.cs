/*
 * Abstract base for the drawable pieces of a barcode: it holds an element's offset, height and
 * narrow module width. Subclasses supply GetWidth and Render, and Render draws relative to an
 * origin the caller passes in.
 */
using System.Drawing;
using Jalmetix.Barcode;
using Jalmetix.Barcode.Renderers;

abstract class BarElement : IRenderer
{
    private int x;
    private int y;
    private int height;
    /// <summary>
    /// Defaults to one unit until a subclass constructor overwrites it.
    /// </summary>
    private int narrowWidth = 1;

    public abstract int GetWidth();

    public abstract void Render(Graphics g, int posX, int posY, BaseBarcode parent);

    public int X
    {
        get { return x; }
        set { x = value; }
    }

    public int Y
    {
        get { return y; }
        set { y = value; }
    }

    public int Height
    {
        get { return height; }
        set { height = value; }
    }

    public int NarrowWidth
    {
        get { return narrowWidth; }
        set { narrowWidth = value; }
    }

    public BarElement(int x, int y, int height)
    {
        X = x;
        Y = y;
        Height = height;
    }
}
