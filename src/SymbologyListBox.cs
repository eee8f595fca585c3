/*
 * Owner-drawn list for a design-time drop-down that picks a symbology. It fills itself from
 * SymbologyEditor.SymbologyItems and draws each SymbologyItem as an icon centred in the left 300
 * units, with the title and caption to its right. A click or the Return key closes the drop-down
 * through the editor service. SymbologyItem holds one entry's data and compares by title.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Jalmetix.Barcode;

class SymbologyListBox : ListBox
{
    const int width = 530;
    const int height = 210;
    
    const int itemHeight = 70;
    const int text_offset = 300;

    SolidBrush brush = new SolidBrush(Color.FromArgb(255, 114, 2));
    IWindowsFormsEditorService service;

    public SymbologyListBox(IWindowsFormsEditorService service)
    {
        this.service = service;
        this.Size = new Size(width, height);
        ItemHeight = itemHeight;
        // Fixed owner drawing makes the control call OnDrawItem for every item, each itemHeight
        // tall.
        DrawMode = DrawMode.OwnerDrawFixed;

        BorderStyle = BorderStyle.None;
        Items.AddRange(Jalmetix.Design.SymbologyEditor.SymbologyItems);
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        base.OnDrawItem(e);

        // An index of -1 has no item behind it to cast, so nothing is drawn.
        if (e.Index == -1)
        {
            return;
        }

        SymbologyItem item = (SymbologyItem)Items[e.Index];

        Brush textColor;
        Color backColor;

        if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)    // Selected State
        {
            backColor = Color.FromArgb(230, 230, 255);
            textColor = Brushes.Black;
        }
        else                                                                        // Normal State
        {
            backColor = Color.FromArgb(255, 255, 255);
            textColor = Brushes.Gray;
        }
        using (SolidBrush backBrush = new SolidBrush(backColor))
        {
            e.Graphics.FillRectangle(backBrush, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
        }

        DrawImage(item.Icon, e);
        using (Font font = new Font("Tahoma", 8, FontStyle.Bold))
        {
            e.Graphics.DrawString(item.Title, font, this.brush, e.Bounds.X + text_offset, e.Bounds.Y + 3);
            e.Graphics.DrawString(item.Caption, font, textColor, e.Bounds.X + text_offset, e.Bounds.Y + 3 + font.Height);
        }
    }

    void DrawImage(Bitmap _bitmap, DrawItemEventArgs e)
    {
        // Centres the icon within the text_offset column and the item height: an icon 100 wide and
        // 50 tall sits at (100, 10) from the item corner.
        int _x = e.Bounds.X + (text_offset - _bitmap.Width) / 2;
        int _y = e.Bounds.Y + (itemHeight - _bitmap.Height) / 2;
        e.Graphics.DrawImage(_bitmap, _x, _y);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The title brush was created by this control, so it is released here with it.
            brush.Dispose();
        }
        base.Dispose(disposing);
    }

    protected override void OnClick(System.EventArgs e)
    {
        base.OnClick(e);
        service.CloseDropDown();
    }

    protected override bool ProcessDialogKey(Keys keyData)
    {
        if (keyData == Keys.Return)
        {
            // Return goes through the click path, so keyboard selection also closes the drop-down.
            OnClick(EventArgs.Empty);
            return true;                    // silences the default dialog beep
        }
        return base.ProcessDialogKey(keyData);  // handle all other keys normally
    }
}

class SymbologyItem :  System.IComparable
{
    public Symbology Symbology;
    public string Title;
    public string Caption;

    public System.Drawing.Bitmap Icon;

    public int CompareTo(object obj)
    {
        // Negating other-versus-this gives the same sign as this-versus-other, so sorting is
        // ascending by title.
        return -((SymbologyItem)obj).Title.CompareTo(this.Title);
    }
}
