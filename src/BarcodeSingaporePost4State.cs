/*
 * Reuses the Royal Mail four-state encoding and check character without changes.
 */
using Jalmetix.Barcode.Common;

namespace Jalmetix.Barcode
{
    public class BarcodeSingaporePost4State : BarcodeRoyalMail4State
    {
    }
}
