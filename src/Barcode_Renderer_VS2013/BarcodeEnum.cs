/*
 * Declares the enumerations used by the barcode library, several of them exposed to COM with fixed
 * GUIDs, and the COM factory interface that hands out a barcode object for a chosen symbology.
 */
using System;
using System.Runtime.InteropServices;

namespace Jalmetix.Barcode
{
    public enum Code128Control
    {
        FNC1 = 200,
        FNC2 = 201,
        FNC3 = 202,
        FNC4 = 203,
        SHIFT = 204,
        Code_A = 205,
        Code_B = 206,
        Code_C = 207,
        START_A = 208,
        START_B = 209,
        START_C = 210,
    }


	public enum Code128SetMode
	{
		OnlyA = 0,
		OnlyB = 1,
		BestFitABC = 2
	}



	/// <summary>
	/// The GUID and ComVisible attributes fix the type's identity for COM clients, so renumbering
	/// members or changing the GUID changes what those clients see.
	/// </summary>
	[Guid("9689D076-8CF4-4013-9F6E-D0480B24F819")]
	[ComVisible(true)]
	public enum Symbology
	{
		EAN13			= 0,
		EAN8			= 1,
		S2of5			= 2,
		I2of5			= 3,
		Code39			= 4,
		Code39Ext		= 5,
		Code128			= 6,
		EAN128			= 7,
		UPCA			= 8,
		UPCE			= 9,
		Code93			= 10,
		Code93Ext		= 11,
		Code11			= 12,
		Codabar			= 13,
		Postnet			= 14,
		Planet			= 15,
		MSI				= 16,
		Numly			= 17,
		SSCC18			= 18,
		EAN14			= 19,
		ITF14			= 20,
		USPSSackLabel	= 21,
		USPSTrayLabel	= 22,
		SwissPostParcel	= 23,
		PZN				= 24,
		OPC				= 25,
		DeutschePostLeitcode = 26,
		DeutschePostIdentcode = 27,
		RoyalMail4State = 28,
		SingaporePost4State = 29,
		RoyalTntPostKix = 30
	}



	/// <summary>
	/// Flags lets the styles be combined bitwise, for example Bold | Italic gives 3, while Regular
	/// is 0 and so means no flag is set.
	/// </summary>
	[Guid("ED6EBF22-CF62-472a-B0BA-38D1AD8588CC")]
	[Flags, ComVisible(true)]
	public enum FontStyleType 
	{
		Bold = 1,
		Italic = 2,
		Regular = 0,
		Strikeout = 8,
		Underline = 4,
	}


	[Guid("3151A2A7-CCBB-4084-B9D9-0E4AFB84E685")]
    [ComVisible(true)]
	public enum ImageType
	{
		Bmp = 0,
		Emf = 1,
		Exif = 2,
		Gif = 3,
		Icon = 4,
		Jpeg = 5,
		MemoryBmp = 6,
		Png = 7,
		Tiff = 8,
		Wmf = 9
	}


	[Guid("24E11FF7-1009-4606-97A3-6F9ED86CEF05")]
    [ComVisible(true)]
	public enum BearerBarsType
	{
		None = 0,
		Horizontal = 1,
		Full = 2
	}


	/// <summary>
	/// A dual interface can be called both through IDispatch late binding and directly through its
	/// vtable.
	/// </summary>
	[Guid("5CBA864C-C063-4a47-9D50-56AE016ABEE3")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IBarcodeFactory
	{
		/// <summary>
		/// Returns the barcode object for the requested symbology through the IBaseBarcode
		/// interface.
		/// </summary>
		IBaseBarcode CreateBarcode(Symbology symbology);

		string GetLicenseFolder();

		void UseMachineKeyStore(bool value);
	}

}
