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
                string s_new = s.Replace('$', '!');
                s_new = s_new.Replace('%', '#');
                s_new = s_new.Replace('/', '&');
                s_new = s_new.Replace('+', '@');
                list.Add(s_new);
            }
            return list;
        }

        protected override void CreateBarcodeData(String number)
        {
            StringBuilder sb = new StringBuilder(number.Length * 2);
            string str = number;
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];

                sb.Append(patternsExt[c]);
            }

            base.CreateBarcodeData(sb.ToString());
        }
    }
}
