/*
 * Checks whether text starts with one of a fixed set of two-digit keys; HasPrefix consults only
 * the dictionary's keys.
 */
using System.Collections.Generic;

class PrefixTable {

    public static bool HasPrefix(string text)
    {
        // Text shorter than two characters returns false here, before Substring could throw.
        if (text.Length < 2)
        {
            return false;
        }
        return PrefixLengths.ContainsKey(text.Substring(0, 2));
    }

    private static readonly Dictionary<string, int> PrefixLengths = new Dictionary<string, int>
    {
        { "00", 20 }, { "01", 16 }, { "02", 16 }, { "03", 16 }, { "04", 18 },
        { "11", 8 }, { "12", 8 }, { "13", 8 }, { "14", 8 }, { "15", 8 },
        { "16", 8 }, { "17", 8 }, { "18", 8 }, { "19", 8 }, { "20", 4 },
        { "31", 10 }, { "32", 10 }, { "33", 10 }, { "34", 10 }, { "35", 10 },
        { "36", 10 }, { "41", 16 }
    };
}
