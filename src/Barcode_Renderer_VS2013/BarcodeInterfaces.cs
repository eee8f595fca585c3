using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Jalmetix.Barcode
{
	#region class BaseBarcode
	/// <summary>
	/// Enumerator okreslajcy stronn, na ktor obracany jest kod kreskowy.
	/// </summary>
	[Guid("314E4950-C628-4885-B504-0ECFF057E30D")]
    [ComVisible(true)]
	public enum RotationType 
	{
		/// <summary>
		/// Nieobracany
		/// </summary>
		Degrees0 = 0,
		/// <summary>
		/// Obrocony o 90 stopni zgodnie z kierunkiem wskazwek zegara
		/// </summary>
		Degrees90 = 1,
		/// <summary>
		/// Obrocony o 180 stopni zgodnie z kierunkiem wskazwek zegara
		/// </summary>
		Degrees180 = 2,
		/// <summary>
		/// Obrocony o 270 stopni zgodnie z kierunkiem wskazwek zegara
		/// </summary>
		Degrees270 = 3
	}


	/// <summary>
	/// Dual interface: COM clients bind by member order, so new members go at the end and existing
	/// ones keep their place.
	/// </summary>
	[Guid("16AA40A5-E2D5-4af3-A471-46234D6AFE40")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IBaseBarcode
	{
		RotationType Rotation{get; set;}

		int NarrowBarWidth {get; set;}

		int GetWidth();

        int Height { get; set; }


		Color BarColor {get; set;}

		Color BackColor {get; set;}

		Color ForeColor {get; set;}


		/// <summary>
		/// Plain int counterparts of the three Color properties above.
		/// </summary>
		int BarColorOle {get; set;}

		int BackColorOle {get; set;}

		int ForeColorOle {get; set;}

		int Ratio{get; set;}

		bool IsNumberVisible{get; set;}
		string Number{get; set;}

		string CustomText {get; set;}


		int LeftQuietZone{get; set;}
		int RightQuietZone{get; set;}
		bool SetMarginsAutomatically {get; set;}

		/// <summary>
		/// Rozmiar liczby poniej kodu w mm
		/// </summary>
		double FontHeight{get; set;}

		FontStyleType FontStyle{get; set;}

		string FontName{get; set;}

		bool ChecksumVisible{get; set;}
		bool ChecksumAdd{get; set;}

		/// <summary>
		/// Nie renderowany bit FNC1 dla stalej dlugosci kodu EAN128
		/// </summary>
		bool EAN128IsFNC1OmmitedForFixedLength{get; set;}

		string GetLicenseFolder();

		/// <summary>
		/// Returns a raw bitmap handle, not a managed object.
		/// </summary>
		IntPtr RenderHbitmap();
		/// <summary>
		/// Overloads reach COM under decorated names such as RenderHbitmap_2; the Dpi-suffixed
		/// members below give COM callers plain names for the dpi variants.
		/// </summary>
		IntPtr RenderHbitmap(float xDpi, float yDpi);
		byte[] Render(ImageType imageType);
		byte[] Render(ImageType imageType, float xDpi, float yDpi);
		void Save(string fileName, ImageType imageType);
		void Save(string fileName, ImageType imageType, float xDpi, float yDpi);
		void SaveDpi(string fileName, ImageType imageType, float xDpi, float yDpi);
		byte[] RenderDpi(ImageType imageType, float xDpi, float yDpi);
		IntPtr RenderHbitmapDpi(float xDpi, float yDpi);



	}

	#endregion

	/// <summary>
	/// Dual interface: keep member order so existing COM clients still bind.
	/// </summary>
	[Guid("7FF6342D-F319-4499-ABB0-FCEEC87E2C2B")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IBearerBars
	{
		BearerBarsType BearerBars{get; set;}
		int BearerBarsSize{get; set;}
	}

}


namespace Jalmetix.Barcode.Renderers
{
	/// <summary>
	/// Draws one part of a barcode into a shared Graphics at the given offset; GetWidth reports how
	/// far that part extends.
	/// </summary>
	public interface IRenderer
	{
		int X {get; set;}
		int Y {get; set;}
		int Height {get; set;}

		int GetWidth();
		void Render(Graphics g, int posX, int posY, BaseBarcode parent);
	}


}
