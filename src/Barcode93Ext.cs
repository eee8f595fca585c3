using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace Jalmetix.Barcode
{
    public class Barcode93Ext : Barcode93
    {
        private static readonly List<string> patternsExt;

        static Barcode93Ext()
        {
            // ReadPatterns swaps the table's '$', '%', '/', '+' for '!', '#', '&', '@', the last
            // four characters Barcode93 accepts.
            patternsExt = ReadPatterns("Code39Ext.txt");
        }

        public Barcode93Ext()
        {
        }

        private static List<String> ReadPatterns(string name)
        {
            List<String> list = new List<String>();
            foreach (string s in TableLoader.ReadResourceLines(name))
            {
                string line = s.Replace('$', '!');
                line = line.Replace('%', '#');
                line = line.Replace('/', '&');
                line = line.Replace('+', '@');
                list.Add(line);
            }
            return list;
        }

        protected override void CreateBarcodeData(String number)
        {
            StringBuilder sb = new StringBuilder(number.Length * 2);
            for (int i = 0; i < number.Length; i++)
            {
                char c = number[i];

                // Indexed by char code, so a char past the table end throws. The result is then
                // checked by Barcode93.
                sb.Append(patternsExt[c]);
            }

            base.CreateBarcodeData(sb.ToString());
        }
    }
}
