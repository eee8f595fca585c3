/*
 * Validates and converts barcode input text. ToDigits and ToIndexes turn each character into a
 * byte value and throw InvalidCharactersException at the first character outside the allowed set.
 * ValidateLength checks the text's length against one or two permitted lengths.
 */
using System;
using Jalmetix.Barcode;

class DigitConverter
{
    internal static byte[] ToDigits(string text)
    {
        byte[] result = new byte[text.Length];
        
        int index = 0;
        for (; index < text.Length; index++)
        {
            // Subtracting '0' maps '0' to '9' onto 0 to 9; any other character lands outside that
            // range (for example 'A' gives 17) and is rejected.
            int digit = text[index] - '0';
            if (digit < 0 || digit > 9)
            {
                throw new InvalidCharactersException("0123456789");
            }
            result[index] = (byte)digit;
        }

        return result;
    }

    internal static byte[] ToIndexes(string text, string alphabet)
    {
        byte[] result = new byte[text.Length];

        for (int position = 0; position < text.Length; position++)
        {
            // The byte is the character's zero-based position in alphabet, and the first
            // occurrence wins if alphabet repeats a character.
            int index = alphabet.IndexOf(text[position]);
            if (index == -1)
            {
                throw new InvalidCharactersException(alphabet);
            }
            result[position] = (byte)index;
        }

        return result;
    }

    internal static void ValidateLength(string text, int length, int alternativeLength, bool useAlternative)
    {
        // An alternativeLength of -1 means only length is allowed; otherwise useAlternative picks
        // which of the two lengths is accepted, so with length 12, alternative 13 and
        // useAlternative true, only 13 characters pass; a null text throws InvalidLengthException
        // in both branches.
        if (alternativeLength != -1)
        {
            if (text == null || text.Length != length && text.Length != alternativeLength)
            {
                throw new InvalidLengthException(string.Format("{0} or {1} characters expected", length, alternativeLength));
            }

            if (text.Length == length)
            {
                if (useAlternative)
                {
                    throw new InvalidLengthException(string.Format("{0} or {1} characters expected", length, alternativeLength));
                }
            }

            if (text.Length == alternativeLength && !useAlternative )
            {
                throw new InvalidLengthException(string.Format("{0} characters expected", length));
            }
        }
        else
        {
            if (text == null || text.Length != length)
            {
                throw new InvalidLengthException(string.Format("{0} characters expected", length));
            }
        }
    }
}
