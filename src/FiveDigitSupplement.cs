/*
 * Encodes a five-digit supplement. The constructor checks the length and converts the digits, and
 * CalculateChecksum weights them. GetData uses that checksum to choose, for each position, the
 * even or odd left-hand pattern from BaseBarcode. It then joins the patterns with the start guard
 * and separators into a 47-element array.
 */
using System;
using Jalmetix.Barcode;

class FiveDigitSupplement : Supplement
{
    private string _number;

    public FiveDigitSupplement(string number)
    {
        if (number.Length != 5) { throw new ArgumentException("5 digits expected"); }
        SupplementData = DigitConverter.ToDigits(number);

        this._number = number;
    }

    private byte[] GetDigitPattern(int parity, int position)
    {
        int digit = SupplementData[position];

        // The checksum selects the ParityTable row, and a 0 at this position picks the even
        // pattern; checksum 1 gives row 0,1,0,1,1.
        if (ParityTable[parity, position] == 0)
        {
            return BaseBarcode.LeftEvenSymbol[digit];
        }
        return BaseBarcode.LeftOddSymbol[digit];
    }

    private int CalculateChecksum()
    {
        int sum = 0;

        for (int position = 0; position < SupplementData.Length; position++)
        {
            if (position % 2 == 0)
            {
                // Even positions weigh 3 and odd positions 9; for 12345 the sum is 3+18+9+36+15 =
                // 81, so the checksum is 1.
                sum += SupplementData[position] * 3;
            }
            else
            {
                sum += SupplementData[position] * 9;
            }
        }
        return (byte)(sum % 10); // Mod 10 for UPC-5 supplement
    }
    
    public override byte[] GetData()
    {   
        // Sized to hold the start guard, five digit patterns and four separators, written in that
        // order.
        byte[] data = new byte[47];
        byte[] pattern;
        int offset = 0;

        int checksum = CalculateChecksum();

        AddArray(data, ref offset, startGuard);

        for (int index = 0; index < 5; index++)
        {
            pattern = GetDigitPattern(checksum, index);
            AddArray(data, ref offset, pattern);

            // Separators go only between digits, so none follows the fifth.
            if (index != 4)
            {
                AddArray(data, ref offset, separator);
            }
        }

        return data;
    }
    private static byte[] startGuard = new byte[] { 1, 0, 1, 1 };
    private static byte[] separator = new byte[] { 0, 1 };

    public static byte[,] ParityTable = new byte[,]
    {
        { 0, 0, 1, 1, 1},
        { 0, 1, 0, 1, 1},
        { 0, 1, 1, 0, 1},
        { 0, 1, 1, 1, 0},
        { 1, 0, 0, 1, 1},
        { 1, 1, 0, 0, 1},
        { 1, 1, 1, 0, 0},
        { 1, 0, 1, 0, 1},
        { 1, 0, 1, 1, 0},
        { 1, 1, 0, 1, 0}
    };
}
