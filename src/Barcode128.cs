using System;
using System.Collections;
using System.Xml.Serialization;

namespace Jalmetix.Barcode
{
    /// <summary>
    /// Code 128 is built from symbol values: a start value, the data values, a mod-103 check value,
    /// then the stop pattern.
    /// </summary>
    public class Barcode128 : SimpleBarcode01
    {
        private readonly static byte[][] Patterns;

        private readonly static byte[][] PatternSets;

        private readonly static byte[] StopPattern;

        static Barcode128()
        {
            // The stop pattern is appended once after the check value and is never looked up in
            // Patterns.
            StopPattern = new byte[] { 1, 1, 0, 0, 0, 1, 1, 1, 0, 1, 0, 1, 1 };

            Patterns = ReadPattern("Code128.txt");
            PatternSets = new byte[3][];
            PatternSets[0] = ReadSet("Code128A.txt");
            PatternSets[1] = ReadSet("Code128B.txt");
            // Set index 0, 1 and 2 mean A, B and C throughout. The position of a byte in a set
            // table is its symbol value.
            PatternSets[2] = ReadSet("Code128C.txt");
        }

        public Barcode128()
        {
        }

        public static byte[][] ReadPattern(string name)
        {
            ArrayList patterns = new ArrayList();
            foreach (string s in TableLoader.ReadResourceLines(name))
            {
                patterns.Add(TableLoader.ToDigitBytes(s));
            }
            return (byte[][])patterns.ToArray(typeof(byte[]));
        }

        public static byte[] ReadSet(string resourceName)
        {
            ArrayList values = new ArrayList();
            foreach (string s in TableLoader.ReadResourceLines(resourceName))
            {
                values.Add(Byte.Parse(s));
            }
            return (byte[])values.ToArray(typeof(byte));
        }

        #region SimpleBarcode

        protected override void CreateBarcodeData(String number)
        {
            // Each char keeps only its low byte, so chars above 255 wrap.
            BarcodeData = new byte[number.Length];
            for (int i = 0; i < number.Length; i++)
                BarcodeData[i] = (byte)number[i];
        }

        #endregion

        #region InternalMethods

        /// <summary>
        /// Linear search where the first match wins. -1 means the set lacks the byte.
        /// </summary>
        private int GetCharacterIndex(byte[] pattern, byte character)
        {
            for (int i = 0; i < pattern.Length; ++i)
                if (character == pattern[i])
                {
                    return i;
                }
            return -1;
        }

        private byte[] ConvertToByteArray(ArrayList patternsIndexes)
        {
            ArrayList bars = new ArrayList();

            for (int i = 0; i < patternsIndexes.Count; i++)
            {
                int index = (int)patternsIndexes[i];

                byte[] pattern = Patterns[index];
                for (int j = 0; j < pattern.Length; j++)
                    bars.Add(pattern[j]);

            }

            for (int i = 0; i < StopPattern.Length; i++)
            {
                bars.Add(StopPattern[i]);
            }

            return (byte[])bars.ToArray(typeof(byte));
        }

        private static bool IsDigit(byte ch)
        {
            // True only for '0' to '9'.
            return ch > 0x2f && ch < 0x3a;
        }

        private ArrayList GetConstantCode128SetPatternsIndexes(int setIndex)
        {
            ArrayList patternsIndexes = new ArrayList();
            // The list starts with the start code of the chosen set.
            patternsIndexes.Add(GetPatternIndex(-1, setIndex));

            for (int i = 0; i < BarcodeData.Length; i++)
            {
                byte c = BarcodeData[i];
                int index = GetCharacterIndex(PatternSets[setIndex], c);
                if (index == -1)
                    throw new Exception("No Code 128 character set holds this character.");

                patternsIndexes.Add(index);
            }

            return patternsIndexes;
        }

        protected virtual ArrayList GetPatternsIndexes()
        {
            switch (Code128SetMode)
            {
                case Code128SetMode.OnlyA:
                    return GetConstantCode128SetPatternsIndexes(0);

                case Code128SetMode.OnlyB:
                    return GetConstantCode128SetPatternsIndexes(1);

                case Code128SetMode.BestFitABC:
                    return GetMixedSetPatternsIndexes();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


        private ArrayList GetMixedSetPatternsIndexes()
        {
            ArrayList patternsIndexes = new ArrayList();
            int lastSetIndex = -1;

            int setIndex = -1;
            bool fnc1 = false;
            for (int i = 0; i < BarcodeData.Length; i++)
            {
                byte c = BarcodeData[i];
                int index = -1;

                // An FNC1 byte that is not last consumes the next byte and is emitted just before
                // it, after any set switch. A trailing FNC1 is encoded as ordinary data.
                if (c == (byte)Code128Control.FNC1 && i != BarcodeData.Length - 1) //FNC1 before a character
                {
                    i++;
                    c = BarcodeData[i];
                    fnc1 = true;
                }

                // Two adjacent digits pack into one set C value, e.g. '4','7' becomes 47. "123"
                // gives 12 in C, then '3' in B with a switch.
                if ((IsDigit(c)) && i != BarcodeData.Length - 1 /*last char is a C set char*/)
                {
                    byte nextChar = BarcodeData[i + 1];
                    if (IsDigit(nextChar))
                    {
                        setIndex = 2;
                        c = (byte)((c - 48) * 10 + (nextChar - 48));
                        index = GetCharacterIndex(PatternSets[setIndex], c); // ('0'-'0')*10+('3'-'0')
                        i++;
                    }
                }

                if (index == -1)
                {
                    // After set C, or at the start, B is tried first. Otherwise the current A or B
                    // is kept to avoid switch codes.
                    if (lastSetIndex == -1 || lastSetIndex == 2)
                        setIndex = 1; //if str is still empty (first loop) add B
                    else
                        setIndex = lastSetIndex;

                    index = GetCharacterIndex(PatternSets[setIndex], c);

                    if (index == -1) //exit only if index == -1 after check of B
                    {
                        // Falls back to the other of A and B.
                        setIndex = setIndex == 1 ? 0 : 1;

                        index = GetCharacterIndex(PatternSets[setIndex], c);
                    }


                }



                // A change of set emits a start code when nothing has been emitted yet, otherwise
                // a switch code.
                if (lastSetIndex != setIndex)
                {
                    patternsIndexes.Add(GetPatternIndex(lastSetIndex, setIndex));
                    lastSetIndex = setIndex;
                }


                if (index == -1)
                    throw new Exception("No Code 128 character set holds this character."); //can't find such character

                if (fnc1) //FNC1 in the current set
                {
                    // The FNC1 value is taken from the table of the set now in use.
                    patternsIndexes.Add(GetCharacterIndex(PatternSets[lastSetIndex], (byte)Code128Control.FNC1));
                    fnc1 = false;
                }


                patternsIndexes.Add(index);
            }

            return patternsIndexes;
        }

        private int GetPatternIndex(int lastSetIndex, int setIndex)
        {
            byte patternChar = 255;

            // Start codes are all looked up in set A's table. Switch codes come from the table of
            // the set being left, because the switch symbol belongs to that set.
            if (lastSetIndex == -1)
            {
                lastSetIndex = 0;
                //if it's a first character use a different pattern than on "middle" bytes
                //'start' characters
                switch (setIndex)
                {
                    case 0:
                        patternChar = (byte)Code128Control.START_A;
                        break;
                    case 1:
                        patternChar = (byte)Code128Control.START_B;
                        break;
                    case 2:
                        patternChar = (byte)Code128Control.START_C;
                        break;
                }
            }
            else //'middle' characters
                switch (setIndex)
                {
                    case 0:
                        patternChar = (byte)Code128Control.Code_A;
                        break;
                    case 1:
                        patternChar = (byte)Code128Control.Code_B;
                        break;
                    case 2:
                        patternChar = (byte)Code128Control.Code_C;
                        break;
                }

            return GetCharacterIndex(PatternSets[lastSetIndex], patternChar);
        }

        #endregion

        protected override byte[] GetBars()
        {
            ArrayList patternsIndexes = GetPatternsIndexes();

            #region Check sum

            //---- Check sum ----
            int checksum = 0;
            // An empty list leaves the checksum at 0.
            if (patternsIndexes.Count != 0)
            {
                // The start value has weight 1 and the value at position i has weight i. For [104,
                // 33, 34] the sum is 104 + 33 + 68 = 205, and 205 % 103 = 102.
                checksum = (int)patternsIndexes[0];
                for (int i = 1; i < patternsIndexes.Count; i++)
                {
                    checksum += i * (int)patternsIndexes[i];
                }
            }
            checksum %= 103;

            // The check value is appended as a symbol, so it goes through Patterns like the data.
            patternsIndexes.Add(checksum);

            return ConvertToByteArray(patternsIndexes);
            #endregion
        }

        /// <summary>
        /// Nothing to do here, because the check value is added inside GetBars.
        /// </summary>
        protected override void AddChecksum()
        {
        }
    }
}
