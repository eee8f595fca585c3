/*
 * Maps a Symbology value to a new instance of the matching BaseBarcode subclass. The static
 * GetBarcode does the mapping for .NET callers such as BarcodeHttpHandler and the designer. The
 * instance members implement IBarcodeFactory for COM clients: CreateBarcode forwards to
 * GetBarcode, and two helpers expose a process-wide key-store switch and the application base
 * folder. No state is kept between calls, so each barcode can be configured on its own.
 */
using System;
using System.Runtime.InteropServices;

namespace Jalmetix.Barcode
{
    /// <summary>
    /// Creates barcode generators.
    /// </summary>
	[Guid("BE337127-0DF7-4a45-AD66-2338FE3926D8")]
	[ProgId("Jalmetix.Barcode.BarcodeFactory")]
	[ComVisible(true)]
	public sealed class BarcodeFactory : IBarcodeFactory
	{
		/// <summary>
		/// Static method. 
		/// </summary>
		/// <param name="symbology">Barcode symbology</param>
		/// <returns>Barcode instance.</returns>
		public static BaseBarcode GetBarcode(Symbology symbology)
		{
			// Every call builds a new object, and callers set Number and the options on it
			// afterwards. A value with no case here throws NotImplementedException carrying the
			// value's text, and that includes a number cast to Symbology that is outside the enum.
			switch(symbology)
			{
				case Symbology.EAN13:
					return new BarcodeEAN13();
				case Symbology.EAN8:
					return new BarcodeEAN8();
				case Symbology.S2of5:
					return new BarcodeS2of5();
				case Symbology.I2of5:
					return new BarcodeI2of5();
				case Symbology.Code39:
					return new Barcode39();
				case Symbology.Code39Ext:
					return new Barcode39Ext();
				case Symbology.Code128:
					return new Barcode128();
				case Symbology.EAN128:
					return new BarcodeEAN128();
				case Symbology.UPCA:
					return new BarcodeUPCA();
				case Symbology.UPCE:
					return new BarcodeUPCE();
				case Symbology.Code93:
					return new Barcode93();
				case Symbology.Code93Ext:
					return new Barcode93Ext();
				case Symbology.Code11:
					return new Barcode11();
				case Symbology.Codabar:
					return new BarcodeCodabar();
				case Symbology.Postnet:
					return new BarcodePostnet();
				case Symbology.Planet:
					return new BarcodePlanet();
				case Symbology.MSI:
					return new BarcodeMSI();
				case Symbology.Numly:
					return new BarcodeNumly();
				case Symbology.SSCC18:
					return new BarcodeSSCC18();
				case Symbology.EAN14:
					return new BarcodeEAN14();
				case Symbology.ITF14:
					return new BarcodeITF14();
				case Symbology.USPSSackLabel:
					return new BarcodeUSPSSackLabel();
				case Symbology.USPSTrayLabel:
					return new BarcodeUSPSTrayLabel();
				case Symbology.SwissPostParcel:
					return new BarcodeSwissPostParcel();
				case Symbology.PZN:
					return new BarcodePZN();
				case Symbology.OPC:
					return new BarcodeOPC();
				case Symbology.DeutschePostLeitcode:
					return new BarcodeDeutschePostLeitcode();
				case Symbology.DeutschePostIdentcode:
					return new BarcodeDeutschePostIdentcode();
				case Symbology.RoyalMail4State:
					return new BarcodeRoyalMail4State();
				case Symbology.SingaporePost4State:
					return new BarcodeSingaporePost4State();
				case Symbology.RoyalTntPostKix:
					return new BarcodeRoyalTntPostKix();
				default:
					throw new NotImplementedException(symbology.ToString());
			}
		}

		#region IBarcodeFactory Members		
		public IBaseBarcode CreateBarcode(Symbology symbology)
		{
			return GetBarcode(symbology);
		}

		public void UseMachineKeyStore(bool value)
		{
			// This sets a static flag, so it affects every RSACryptoServiceProvider created
			// afterwards anywhere in the process, not just this factory.
			System.Security.Cryptography.RSACryptoServiceProvider.UseMachineKeyStore = value;
		}

		public string GetLicenseFolder()
		{
			// Returns the current application domain's base directory, which is the site root for
			// an ASP.NET application.
			return AppDomain.CurrentDomain.BaseDirectory;
		}

		#endregion
	}
}
