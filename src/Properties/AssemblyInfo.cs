using Jalmetix.License;

[assembly: CryptoLicense("Jalmetix Barcode", "Jalmetix.Barcode.lic")]
