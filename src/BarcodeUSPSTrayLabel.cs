/*
 * Encodes a 10-digit number with interleaved 2 of 5 and overrides AddChecksum so that no check
 * digit is appended.
 */
using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class BarcodeUSPSTrayLabel : BarcodeI2of5
    {
        protected override void CreateBarcodeData(string number)
        {
            DigitConverter.ValidateLength(number, 10, -1, false);
            base.CreateBarcodeData(number);
        }

        protected override void AddChecksum()
        {
        }
    }
}
