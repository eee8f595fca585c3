/*
 * Encodes an 8-digit number with interleaved 2 of 5 and overrides AddChecksum so that no check
 * digit is added.
 */
using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class BarcodeUSPSSackLabel : BarcodeI2of5
    {
        protected override void CreateBarcodeData(string number)
        {
            DigitConverter.ValidateLength(number, 8, -1, false);
            base.CreateBarcodeData(number);
        }

        protected override void AddChecksum()
        {
        }
    }
}
