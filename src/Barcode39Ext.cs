using System;
using System.Collections;
using System.Text;
using System.Xml.Serialization;

namespace Jalmetix.Barcode
{
    public class Barcode39Ext : Barcode39
    {
        static Barcode39Ext()
        {
            patternExt = ReadExt("Code39Ext.txt");
        }

        public Barcode39Ext()
        {
        }

        private static string[] patternExt;

        public static string[] ReadExt(string name)
        {
            ArrayList files = new ArrayList();
            foreach (string s in TableLoader.ReadResourceLines(name))
            {
                files.Add(s);
            }
            return (string[])files.ToArray(typeof(string));
        }


        #region SimpleBarcode

        protected override void CreateBarcodeData(String number)
        {
            StringBuilder sb = new StringBuilder(number.Length * 2);
            foreach (char c in number)
            {
                string s;
                s = patternExt[c];
                sb.Append(s);
            }

            base.CreateBarcodeData(sb.ToString());
        }

        #endregion
    }
}
