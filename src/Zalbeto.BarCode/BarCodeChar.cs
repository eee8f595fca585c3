/*
 * Supplies the bar pattern that BarCodetoBmp draws for each character: a string of 12 '1'/'0'
 * modules, where '1' becomes a black bar one module wide and '0' stays white. Digits, uppercase A
 * to Z, space and - . $ / + % * are covered. Any other character, including lowercase letters,
 * yields null, which DrawChar turns into an exception.
 */
namespace Zalbeto.BarCode
{
    /// <summary>
    /// Holds no state; the single static method is the whole lookup.
    /// </summary>
    internal class BarCodeChar
    {
        /// <summary>
        /// Compares vChar against each of 44 characters in turn. There is no early return, but no
        /// character appears twice, so at most one assignment happens.
        /// </summary>
        public static string getBarCode(char vChar)
        {
            // Stays null when vChar matches none of the cases below.
            string str = null;
            if (vChar == '0')
                str = "101001101101";
            if (vChar == '1')
                str = "110100101011";
            if (vChar == '2')
                str = "101100101011";
            if (vChar == '3')
                str = "110110010101";
            if (vChar == '4')
                str = "101001101011";
            if (vChar == '5')
                str = "110100110101";
            if (vChar == '6')
                str = "101100110101";
            if (vChar == '7')
                str = "101001011011";
            if (vChar == '8')
                str = "110100101101";
            if (vChar == '9')
                str = "101100101101";
            if (vChar == 'A')
                str = "110101001011";
            if (vChar == 'B')
                str = "101101001011";
            if (vChar == 'C')
                str = "110110100101";
            if (vChar == 'D')
                str = "101011001011";
            if (vChar == 'E')
                str = "110101100101";
            if (vChar == 'F')
                str = "101101100101";
            if (vChar == 'G')
                str = "101010011011";
            if (vChar == 'H')
                str = "110101001101";
            if (vChar == 'I')
                str = "101101001101";
            if (vChar == 'J')
                str = "101011001101";
            if (vChar == 'K')
                str = "110101010011";
            if (vChar == 'L')
                str = "101101010011";
            if (vChar == 'M')
                str = "110110101001";
            if (vChar == '+')
                str = "100101001001";
            if (vChar == '-')
                str = "100101011011";
            // '*' is the character DrawBarCode adds before and after every code, so it must stay
            // in this table or every drawing fails.
            if (vChar == '*')
                str = "100101101101";
            if (vChar == '/')
                str = "100100101001";
            if (vChar == '%')
                str = "101001001001";
            if (vChar == '$')
                str = "100100100101";
            if (vChar == '.')
                str = "110010101101";
            if (vChar == ' ')
                str = "100110101101";
            if (vChar == 'N')
                str = "101011010011";
            if (vChar == 'O')
                str = "110101101001";
            if (vChar == 'P')
                str = "101101101001";
            if (vChar == 'Q')
                str = "101010110011";
            if (vChar == 'R')
                str = "110101011001";
            if (vChar == 'S')
                str = "101101011001";
            if (vChar == 'T')
                str = "101011011001";
            if (vChar == 'U')
                str = "110010101011";
            if (vChar == 'V')
                str = "100110101011";
            if (vChar == 'W')
                str = "110011010101";
            if (vChar == 'X')
                str = "100101101011";
            if (vChar == 'Y')
                str = "110010110101";
            if (vChar == 'Z')
                str = "100110110101";
            // Every pattern has the same length of 12, which DrawBarCode relies on when it
            // reserves 13 modules per character (12 plus one gap).
            return str;
        }
    }
}
