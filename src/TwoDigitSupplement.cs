/*
 * Encodes a two-digit supplement. The number modulo 4 selects a parityTable row, which decides
 * whether each digit uses the even or odd left pattern from BaseBarcode. GetData joins the start
 * guard, first digit, separator and second digit into a 20-element array.
 */
using System;
using Jalmetix.Barcode;

class TwoDigitSupplement : Supplement
{
    private string _number;

    public TwoDigitSupplement(string number)
    {
        if (number.Length != 2) throw new ArgumentException("2 digits expected");

        SupplementData = DigitConverter.ToDigits(number);
        _number = number;
    }

    private byte[] GetDigitPattern(int parity, int position)
    {
        int digit = SupplementData[position];
        if (parityTable[parity, position] == 0)
        {
            return BaseBarcode.LeftEvenSymbol[digit];
        }
        return BaseBarcode.LeftOddSymbol[digit];
    }

    public override byte[] GetData()
    {
        byte[] data = new byte[20];
        byte[] pattern;
        int offset = 0;

        // For "34" the parity is 34 % 4 = 2, giving row 0,1: the even pattern for the first digit
        // and the odd pattern for the second.
        int parity = int.Parse(_number) % 4; // Mod 4 for 2-digit UPC Supplement

        AddArray(data, ref offset, startGuard);

        pattern = GetDigitPattern(parity, 0);
        AddArray(data, ref offset, pattern);

        AddArray(data, ref offset, separator);

        pattern = GetDigitPattern(parity, 1);
        AddArray(data, ref offset, pattern);

        return data;
    }

    private static byte[] startGuard = new byte[] { 1, 0, 1, 1 };
    private static byte[] separator = new byte[] { 0, 1 };
    private static byte[,] parityTable = new byte[,]
    {
        { 1, 1 },
        { 1, 0 },
        { 0, 1 },
        { 0, 0 }
    };
}
