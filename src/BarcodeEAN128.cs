using System;
using System.Collections.Generic;

namespace Jalmetix.Barcode
{
    /// <summary>
    /// GS1-128: Code 128 whose data are application identifiers (AI) and their values, led by FNC1.
    /// </summary>
    public class BarcodeEAN128 : Barcode128
    {
        /// <summary>
        /// Ordered (AI, data) pairs.
        /// </summary>
        public class DataSectionList : List<KeyValuePair<string, string>>
        {
            public void Add(string ai, string data)
            {
                Add(new KeyValuePair<string, string>(ai, data));
            }
        }

        private DataSectionList dataSections = new DataSectionList();

        public DataSectionList DataSections
        {
            get { return dataSections; }
        }

        /// <summary>
        /// Splits a number written "(ai)data(ai)data..." into DataSections; null keeps the sections already set.
        /// </summary>
        protected override void CreateBarcodeData(string number)
        {
            // A null number keeps sections a subclass filled in beforehand, as BarcodeEAN14 does.
            if (number != null)
            {
                DataSections.Clear();
                // Example: "(01)123(10)AB" splits into "", "01)123" and "10)AB". Text before the
                // first "(" lands in parts[0], which must be empty.
                string[] parts = number.Split('(');
                for (int i = 1; i < parts.Length; i++)
                {
                    int end = parts[i].IndexOf(')');
                    // Stopping early leaves the section count short, and the check below turns
                    // that into an exception.
                    if (end == -1) break;
                    DataSections.Add(parts[i].Substring(0, end), parts[i].Substring(end + 1));
                }
                if (parts[0].Length != 0 || DataSections.Count != parts.Length - 1)
                {
                    throw new Exception("Number must be written as (AI)data(AI)data...");
                }
            }

            List<byte> data = new List<byte>();
            // The symbol always starts with FNC1.
            data.Add((byte)Code128Control.FNC1);
            for (int i = 0; i < DataSections.Count; i++)
            {
                string ai = DataSections[i].Key;
                foreach (char c in ai + DataSections[i].Value)
                {
                    data.Add((byte)c);
                }
                // FNC1 separates sections but never follows the last one. It is also left out
                // after AIs found in PrefixTable when EAN128IsFNC1OmmitedForFixedLength is set.
                if (i != DataSections.Count - 1 && !(EAN128IsFNC1OmmitedForFixedLength && PrefixTable.HasPrefix(ai)))
                {
                    data.Add((byte)Code128Control.FNC1);
                }
            }
            BarcodeData = data.ToArray();
        }
    }
}
