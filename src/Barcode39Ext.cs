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

        /// <summary>
        /// Line n of the table holds the replacement text for char code n.
        /// </summary>
        public static string[] ReadExt(string name)
        {
            ArrayList lines = new ArrayList();
            foreach (string s in TableLoader.ReadResourceLines(name))
            {
                lines.Add(s);
            }
            return (string[])lines.ToArray(typeof(string));
        }


        #region SimpleBarcode

        protected override void CreateBarcodeData(String number)
        {
            StringBuilder sb = new StringBuilder(number.Length * 2);
            foreach (char c in number)
            {
                // Indexed by char code, so a char past the table end throws. The replacement text
                // is then validated by Barcode39.
                sb.Append(patternExt[c]);
            }

            base.CreateBarcodeData(sb.ToString());
        }

        #endregion
    }
}
