using System.Collections.Generic;

class DataTableReader
{
    public static List<string> ReadLines(string name)
    {
        return __0_000.___("Limilabs.Barcode." + name);
    }

    public static Dictionary<byte, byte[]> ToByteArrayMap(string name)
    {
        Dictionary<byte, byte[]> result = new Dictionary<byte, byte[]>();

        byte key = 0;
        foreach (string line in ReadLines(name))
        {
            result.Add(key, ToDigitBytes(line));
            key++;
        }
        return result;
    }

    public static byte[] ToDigitBytes(string line)
    {
        byte[] result = new byte[line.Length];
        for (int index = 0; index < line.Length; index++)
        {
            result[index] = (byte)(line[index] - '0');
        }
        return result;
    }

    public static Dictionary<byte, string> ToStringMap(string name)
    {
        Dictionary<byte, string> result = new Dictionary<byte, string>();

        int key = 0;
        foreach (string line in ReadLines(name))
        {
            result.Add((byte)key, line);
            key++;
        }
        return result;
    }
}
