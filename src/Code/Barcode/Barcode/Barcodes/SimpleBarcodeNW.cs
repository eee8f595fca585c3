using Limilabs.Barcode.Renderers; 

namespace Limilabs.Barcode
{
    /// <summary>
    /// Define the base class for all narrow/large encoding schemes.
    /// </summary>
    public abstract class SimpleBarcodeNW : SimpleBarcode
    {
        #region Protected	    
        /// <summary>
        /// Gets bars.
        /// </summary>
        protected abstract char[] GetBars();
        /// <see cref="SimpleBarcode.GetIRenderer"/>
        protected override IRenderer GetIRenderer(int x, int y, int narrowBarWidth, int ratio, int height)
        {
            char[] b = GetBars();
            // Ratio is passed on here, unlike the byte-based scheme, because this pattern has both
            // narrow and large elements.
            return new CharPatternBarElement(b, x, y, narrowBarWidth, ratio, height);
        }
        #endregion
    }
}
