/*
 * Reads embedded text resources named with the "Jalmetix.Barcode." prefix line by line. It turns
 * them into lookup maps keyed by line number from 0, holding either the raw strings or arrays of
 * digit values.
 */
using System.Collections.Generic;
using System.IO;

class TableLoader
{
    public static List<string> ReadResourceLines(string name)
    {
        List<string> lines = new List<string>();
        // A missing resource yields a null stream, which the StreamReader constructor rejects with
        // an exception.
        using (StreamReader reader = new StreamReader(typeof(TableLoader).Assembly.GetManifestResourceStream("Jalmetix.Barcode." + name)))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                lines.Add(line);
            }
        }
        return lines;
    }

    public static Dictionary<byte, byte[]> ToByteArrayMap(string name)
    {
        Dictionary<byte, byte[]> result = new Dictionary<byte, byte[]>();

        byte key = 0;
        foreach (string line in ReadResourceLines(name))
        {
            result.Add(key, ToDigitBytes(line));
            // The byte key wraps after 255, so a 257th line would reuse key 0 and Add would throw
            // on the duplicate.
            key++;
        }
        return result;
    }

    public static byte[] ToDigitBytes(string line)
    {
        byte[] result = new byte[line.Length];
        for (int index = 0; index < line.Length; index++)
        {
            // Each character maps to its offset from '0', so the line "1011" becomes 1,0,1,1;
            // other characters are not checked.
            result[index] = (byte)(line[index] - '0');
        }
        return result;
    }

    public static Dictionary<byte, string> ToStringMap(string name)
    {
        Dictionary<byte, string> result = new Dictionary<byte, string>();

        int key = 0;
        foreach (string line in ReadResourceLines(name))
        {
            result.Add((byte)key, line);
            key++;
        }
        return result;
    }
}
