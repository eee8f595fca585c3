/*
 * Draws a string inside a box of width by Height. Render starts at a font size equal to Height in
 * pixels and shrinks it one pixel at a time until MeasureString fits the box. It then places the
 * text horizontally by Alignment and centres it vertically. The font name, style and colour all
 * come from the parent barcode.
 */
using System.Drawing;
using System.Drawing.Text;
using Jalmetix.Barcode;

class TextElement : BarElement
{
    private TextAlignment alignment = TextAlignment.Center;
    private TextRenderingHint textRenderingHint = TextRenderingHint.AntiAlias;

    private readonly string text;
    private readonly int width;

    public TextAlignment Alignment
    {
        get
        {
            return alignment;
        }
        set
        {
            alignment = value;
        }
    }

    public TextRenderingHint TextRenderingHint
    {
        get
        {
            return textRenderingHint;
        }
        set
        {
            textRenderingHint = value;
        }
    }

    public override int GetWidth()
    {
        return this.width;
    }

    public TextElement(string text, int x, int y, int width, int height)
        : base(x, y, height)
    {
        this.text = text;
        this.width = width;
    }

    private PointF GetTextPosition(SizeF textSize)
    {
        PointF position = new PointF();

        switch (this.alignment)
        {
            // For a box 100 wide and text measuring 60, centre alignment places it at 20 and right
            // alignment at 40.
            case TextAlignment.Center: position.X = (this.width - textSize.Width) / 2; break;   // Center
            case TextAlignment.Left: position.X = 0; break;                                     // Left
            case TextAlignment.Right: position.X = this.width - textSize.Width; break;          // Right
        }

        // Vertical placement is always centred, whatever Alignment says.
        position.Y = (Height - textSize.Height) / 2;
        
        return position;
    }

    public override void Render(Graphics g, int posX, int posY, BaseBarcode parent)
    {
        Font barcodeFont = null;
        SizeF textSize;
        int fontSize = Height;

        TextRenderingHint previousHint = g.TextRenderingHint;
        // The previous hint is saved and restored on every exit, so the caller's Graphics setting
        // is left as it was.
        g.TextRenderingHint = TextRenderingHint;

        while (true)
        {  
            // If no size down to 1 fits, nothing is drawn and the method returns after restoring
            // the hint.
            if (fontSize <= 0)
            {
                if (barcodeFont != null) barcodeFont.Dispose();
                g.TextRenderingHint = previousHint;
                return;
            }

            barcodeFont = new Font(parent.FontName, fontSize, (FontStyle)parent.FontStyle, GraphicsUnit.Pixel);

            textSize = g.MeasureString(text, barcodeFont);
            // Both dimensions must fit; a long string in a short, wide box is limited by its
            // width.
            if (textSize.Width <= width && textSize.Height <= Height) break;

            fontSize--;
            barcodeFont.Dispose();
        }

        PointF pos = GetTextPosition(textSize);

        using (SolidBrush brush = new SolidBrush(parent.ForeColor))
        {
            g.DrawString(text, barcodeFont, brush, X + posX + pos.X, Y + posY + pos.Y);
        }

        barcodeFont.Dispose();
        g.TextRenderingHint = previousHint;
    }
}
