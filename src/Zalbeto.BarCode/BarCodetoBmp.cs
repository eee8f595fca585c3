/*
 * Renders a code as a barcode image. DrawBarCode wraps the text in '*', splits the width into
 * equal modules and calls DrawChar for each character. DrawChar draws the caption letter and one
 * black vertical line for each '1' in the pattern from BarCodeChar. CreateBarCode and
 * ImportBarCode supply a Bitmap and its Graphics.
 */
using System;
using System.Drawing;

namespace Zalbeto.BarCode
{
    public class BarCodetoBmp
    {
        public Bitmap CreateBarCode(string vCode, int vWidth, int vHeight, bool vCheck)
        {
            Bitmap vBmp = new Bitmap(vWidth, vHeight);
            this.ImportBarCode(vBmp, vCode, vCheck);
            return vBmp;
        }

        public void ImportBarCode(Bitmap vBmp, string vCode, bool vCheck)
        {
            Graphics vGp = Graphics.FromImage(vBmp);
            // The Graphics is disposed on both the error and normal paths.
            try
            {
                this.DrawBarCode(vGp, vCode, vCheck, vBmp.Width, vBmp.Height);
            }
            catch (Exception ex)
            {
                vGp.Dispose();
                throw ex;
            }
            vGp.Dispose();
        }

        public void DrawBarCode(Graphics vGh, string vCode, bool vCheck, int vWidth, int vHeight)
        {
            vCode = "*" + vCode + "*";
            // Uses 13 units per character plus 2 for margins. For "AB", the wrapped "*AB*" gives
            // 4*13+2 = 54 units, and a width of 300 gives moduleWidth 5 after integer division,
            // with one module of left margin.
            int unitCount = vCode.Length * 13 + 2;
            int moduleWidth = vWidth / unitCount;
            int vLeft = moduleWidth;
            vGh.Clear(Color.White);
            foreach (char vCh in vCode.ToCharArray())
            {
                // The bars stop 12 pixels short of the bottom so the caption drawn at vTop+vHeight
                // has room.
                this.DrawChar(vGh, vCh, vLeft, 0, moduleWidth, vHeight - 12);
                vLeft += 13 * moduleWidth;
            }
        }

        public void DrawChar(Graphics vGp, char vCh, int vLeft, int vTop, int vWidth, int vHeight)
        {
            string barCode = BarCodeChar.getBarCode(vCh);
            if (barCode == null)
                throw new Exception("条形码中存在非法字符(" + vCh + ")");
            Brush brush = new SolidBrush(Color.Black);
            Font font = new Font("Arial", 8f);
            vGp.DrawString(vCh.ToString(), font, brush, new Point(vLeft, vTop + vHeight));
            font.Dispose();
            brush.Dispose();
            for (int index = 0; index < barCode.Length; ++index)
            {
                if (barCode.Substring(index, 1).Equals("1"))
                {
                    Pen pen = new Pen(Color.Black, vWidth);
                    vGp.DrawLine(pen, vLeft, vTop, vLeft, vTop + vHeight);
                    pen.Dispose();
                }
                vLeft += vWidth;
            }
        }
    }
}
