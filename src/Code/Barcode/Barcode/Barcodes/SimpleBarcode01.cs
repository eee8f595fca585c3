using Jalmetix.Barcode.Renderers; 

namespace Jalmetix.Barcode
{
    /// <summary>
    /// Define the base class for all encoding schemes described by bars.
    /// </summary>
    public abstract class SimpleBarcode01 : SimpleBarcode
    {
        #region Protected	    
        /// <summary>
        /// Gets bars.
        /// </summary>
        protected abstract byte[] GetBars();
        /// <see cref="SimpleBarcode.GetIRenderer"/>
        protected override IRenderer GetIRenderer(int x, int y, int narrowBarWidth, int ratio, int height)
        {
            byte[] b = GetBars();
            // Only the narrow bar width and height size the bars here; ratio is not passed on,
            // unlike the narrow/large scheme.
            return new BinaryBarElement(b, x, y, narrowBarWidth, height);
        }
        #endregion
    }
}
