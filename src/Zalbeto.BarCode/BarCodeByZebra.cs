/*
 * Builds a ZPL command string and sends it to a printer port through the native send_code call.
 * Calls go in this order: NewPage (resets to ~EG), optional DefineVar calls that append text
 * bitmaps rendered by the native GETFONTHEX, PageBegin (^XA), PrintVar, PrintText or PrintBar
 * fields, then PageEnd, which appends ^PQ1^XZ and sends. DoString is not cleared after sending, so
 * each further page needs NewPage first.
 */
using System;
using System.Runtime.InteropServices;

namespace Zalbeto.BarCode
{
    public class BarCodeByZebra
    {
        private string DoString = "";

        [DllImport("LPT.dll", EntryPoint = "send_code")]
        public static extern int send_code(string port, string code);

        [DllImport("fnthex32.dll", CharSet = CharSet.Ansi)]
        public static extern unsafe int GETFONTHEX(string chnstr, string fontname, string chnname, int orient, int height, int width, int bold, int italic, byte* hexbuf);

        private string ChnBegin(string aName, string aText)
        {
            return this.ChnBegin(aName, aText, 24);
        }

        private unsafe string ChnBegin(string aName, string aText, int Size)
        {
            try
            {
                // GETFONTHEX writes into this buffer and returns the byte count, and only that
                // many bytes are copied out.
                byte[] hexBuffer = new byte[20000];
                int length;
                fixed (byte* hexbuf = &hexBuffer[0])
                    length = BarCodeByZebra.GETFONTHEX(aText, "宋体", aName, 0, Size, 0, 1, 0, hexbuf);
                char[] hexChars = new char[length];
                // Each byte becomes one char, reading the buffer as single-byte text.
                for (int index = 0; index < length; ++index)
                    hexChars[index] = (char)hexBuffer[index];
                return new string(hexChars);
            }
            catch (Exception ex)
            {
                throw new Exception("读取汉字点阵时发生错误" + ex.Message);
            }
        }

        public void DefineVar(string Name, string Value, int Size)
        {
            // Name is the graphic name that PrintVar later recalls with ^XG.
            this.DoString = this.DoString + this.ChnBegin(Name, Value, Size) + "\n";
        }

        public void DefineVar(string Name, string Value)
        {
            this.DoString = this.DoString + this.ChnBegin(Name, Value) + "\n";
        }

        public void PrintVar(string Name, int Left, int Top)
        {
            this.DoString = this.DoString + "^FO" + Left + "," + Top + "^XG" + Name + ",1,1^FS";
        }

        public void PrintText(string Value, int Left, int Top)
        {
            this.DoString = this.DoString + "^FO" + Left + "," + Top + "^CFA,9,5^FD" + Value + "^FS";
        }

        public void PrintBar(string Value, int Left, int Top, int Height, bool Compare)
        {
            this.DoString = this.DoString + "^FO" + Left + "," + Top + "^B3N,N," + Height + ",Y";
            // Compare only selects which of two ^BY settings follows ^B3.
            if (Compare)
                this.DoString += "^BY2,1:1,";
            else
                this.DoString += "^BY3,2:1,";
            this.DoString = this.DoString + "^FD" + Value + "^FS";
        }

        public void NewPage()
        {
            // Replaces rather than appends, so anything left from a previous page is dropped.
            this.DoString = "~EG";
        }

        public void PageBegin()
        {
            this.DoString += "^XA";
        }

        public void PageEnd()
        {
            this.PageEnd("LPT1");
        }

        public void PageEnd(string Port)
        {
            this.DoString += "^PQ1^XZ";
            // A zero result is raised as an exception, and DoString keeps its contents.
            if (BarCodeByZebra.send_code(Port, this.DoString) == 0)
                throw new Exception("可能打印机尚未连接或连接错误");
        }
    }
}
