namespace Jalmetix.Barcode
{
    public class BarcodeDeutschePostIdentcode : BarcodeI2of5
    {
        protected override void CreateBarcodeData(string number)
        {
            // Allowed lengths are 12 or 11, chosen by ChecksumAdd.
            DigitConverter.ValidateLength(number, 12, 11, ChecksumAdd);
            base.CreateBarcodeData(number);
        }

        public override byte CalculateChecksum()
        {
            // Uses the Leitcode 4/9 weighting instead of the base Interleaved 2 of 5 rule.
            return BarcodeDeutschePostLeitcode.CalculateDeutschePostChecksum(BarcodeData);
        }
    }
}
