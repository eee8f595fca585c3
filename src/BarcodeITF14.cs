/*
 * Checks the number against the lengths 14 and 13, together with ChecksumAdd, before the
 * interleaved 2 of 5 base encodes it.
 */
using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class BarcodeITF14 : BarcodeI2of5
    {
        protected override void CreateBarcodeData(string number)
        {
            DigitConverter.ValidateLength(number, 14, 13, ChecksumAdd);
            base.CreateBarcodeData(number);
        }
    }
}
