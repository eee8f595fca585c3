using System.Collections.Generic;

class PrefixTable {

    public static bool HasPrefix(string text)
    {
        if (text.Length < 2)
        {
            return false;
        }
        return PrefixLengths.ContainsKey(text.Substring(0, 2));
    }

    private static readonly Dictionary<string, int> PrefixLengths = new Dictionary<string, int>
    {
        { ___.__(""), 20 }, { ___.__(""), 16 }, { ___.__(""), 16 }, { ___.__(""), 16 }, { ___.__(""), 18 },
        { ___.__(""), 8 }, { ___.__(""), 8 }, { ___.__(""), 8 }, { ___.__(""), 8 }, { ___.__(""), 8 },
        { ___.__(""), 8 }, { ___.__(""), 8 }, { ___.__(""), 8 }, { ___.__(""), 8 }, { ___.__(""), 4 },
        { ___.__(""), 10 }, { ___.__(""), 10 }, { ___.__(""), 10 }, { ___.__(""), 10 }, { ___.__(""), 10 },
        { ___.__(""), 10 }, { ___.__(""), 16 }
    };
}
