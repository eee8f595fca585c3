using System;

namespace Jalmetix.Barcode
{
	/// <summary>
	/// A base for all one dimension barcodes with two wides.
	/// </summary>
	public abstract class SimpleBarcode:BaseBarcode, IBearerBars
	{
		#region BearerBars
		/// <summary>
		/// Gets or sets bearer bars type
		/// </summary>
		public BearerBarsType BearerBars
		{
			get{return _bearerBars;} 
			set{_bearerBars = value;}
		}
		private BearerBarsType _bearerBars;

		/// <summary>
		/// Gets or sets bearer bars size in pixels
		/// </summary>
		/// <exception cref="System.ArgumentException">BearerBarsSize must be greater than 0</exception>
		public int BearerBarsSize
		{
			get{return _bearerbars_size;}
			set
			{
				// Zero is accepted; only negative values throw.
				if(value < 0)
				{
					throw new ArgumentException("BearerBarsSize must be greater than 0");
				}
				_bearerbars_size = value;
			}
		}
		private int _bearerbars_size		= 5;
		#endregion
		#region Abstract methods
		/// <summary>
		/// Gets renderer (IRenderer) for entire barcode symbol
		/// </summary>
		protected abstract Jalmetix.Barcode.Renderers.IRenderer GetIRenderer(int x, int y, int narrowBarWidth, int ratio, int height);
		#endregion
		/// <summary>
		/// Creates childern renderers
		/// </summary>
		protected override void CreateChildren()
		{
			// Children are rebuilt on every render, so repeated renders do not accumulate
			// elements.
			this.Children.Clear();
			int heightLabel													= _TextHeight;

			// Bars start after the left quiet zone and get only the height left above the label.
			Renderers.IRenderer barcode										= GetIRenderer(this.LeftQuietZone, 0, NarrowBarWidth, this.Ratio, this.Height - heightLabel);
			Children.Add(barcode);
			// The label spans both quiet zones, which is what makes GetWidth include the right
			// one. Bars of 95 px with 9 px zones give 113.
			int width														= barcode.GetWidth() + this.LeftQuietZone + this.RightQuietZone;
			TextElement text								= new TextElement(this.GetText(),0, this.Height - heightLabel, width, heightLabel);
			Children.Add(text);

			// Bearer bars come last because _CreateBearerBars measures GetWidth() from the
			// children already added.
			if(BearerBars != BearerBarsType.None)
			{
				_CreateBearerBars();
			}
		}
		#region Private
		/// <summary>
		/// Creates bearer bars
		/// </summary>
		private void _CreateBearerBars()
		{
			int width					= this.GetWidth();
			int labelHeight				= _TextHeight;
			int barSize					= this.BearerBarsSize;
			byte[] barData				= new byte[]{1};
			// The horizontal bars run the full width. The bottom one sits directly above the label
			// area.
			Children.Add(new BinaryBarElement(barData, 0,0,width,barSize));
			Children.Add(new BinaryBarElement(barData, 0,this.Height - barSize - labelHeight,width,barSize));
			
			// Full also adds vertical bars at the outer edges, inside the quiet zones.
			if(BearerBars == BearerBarsType.Full)
			{
				Children.Add(new BinaryBarElement(barData, 0,0,barSize,this.Height - labelHeight));
				Children.Add(new BinaryBarElement(barData, width-barSize,0,barSize,this.Height - labelHeight));
			}
		}
		#endregion
	}
}
