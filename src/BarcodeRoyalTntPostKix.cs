/*
 * Uses the four-state encoding with no start or end symbols and no check character.
 */
namespace Jalmetix.Barcode
{
    public class BarcodeRoyalTntPostKix : BarcodeRoyalMail4State
    {

        protected override byte[] GetStartSymbol() { return new byte[0]; }
        protected override byte[] GetEndSymbol() { return new byte[0]; }

        protected override void AddChecksum() {}

    }
}
