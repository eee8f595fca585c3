namespace Jalmetix.Barcode
{
	/// <summary>
	/// A base for all one dimension barcodes with two wides.
	/// </summary>
	public abstract class SimpleBarcodeNW:SimpleBarcode
	{
		/// <summary>
		/// Pattern characters passed to PatternBarElement, which scales them by narrow bar width
		/// and ratio.
		/// </summary>
		protected abstract char[] GetBars();

		#region Overrides

		protected override Renderers.IRenderer GetIRenderer(int x, int y, int narrowBarWidth, int ratio, int height)
		{
			char[] data	= GetBars();
			return new PatternBarElement(data, x,y,narrowBarWidth, ratio, height);
		}
		#endregion
	}
}
