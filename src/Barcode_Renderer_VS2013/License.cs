using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Collections;
using System.Reflection;

namespace Jalmetix.License
{
	/// <summary>
	/// Informacje o obecnoœci licencji dla klas Core Barcode
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, Inherited = true, AllowMultiple = false)] 
	public class CryptoLicenseAttribute : Attribute
	{
		/// <summary>
		/// Nazwa produktu, na ktory wydana jest licencja
		/// </summary>
		public readonly string Name;

		/// <summary>
		/// Nazwa pliku z wyrugowan licencj¹
		/// </summary>
		public readonly string LicenseFileName;

		/// <summary>
		/// Konstruktor
		/// <param name="name">Nazwa produktu, na ktory wydana jest licencja</param>
		/// <param name="licenseFileName">Nazwa pliku z wyrugowan licencj¹</param>
		/// </summary>
		public CryptoLicenseAttribute(string name, string licenseFileName)
		{
			Name = name;
			LicenseFileName = licenseFileName;
		}
	}


	/// <summary>
	/// Licence data read from a file or given directly; it is checked against the RSA key of the
	/// licensed type's assembly.
	/// </summary>
	public class CryptoLicense
	{
		private RSACryptoServiceProvider rsa = null;

		private string name;
		/// <summary>
		/// Imiê u¿ytkownika/firmy na ktorego zosta³a wystawiona licencja
		/// </summary>
		public string Name 
		{ 
			get
			{
				return name;
			}
		}

		private string component;

		/// <summary>
		/// -1 means not yet checked, 0 invalid, 1 valid.
		/// </summary>
		private int validL = -1;

		private byte[] hashKey;
		private Type type;
		

		/// <summary>
		/// Konstruktor
		/// <param name="name">Nazwa u¿ytkownika/firmy, do których licencja zosta³a wystawiona</param>
		/// <param name="component">Nazwa modu³u (DLL) na który zosta³a wystawiona licencja</param>
		/// <param name="hashKey">Hash (zaszyfrowane name + component)</param>
		/// <param name="type">Klasa statyczna licencji</param>
		/// </summary>
		public CryptoLicense(string name, string component, byte[] hashKey, Type type)
		{
			this.name = name;
			this.component = component;
			this.hashKey = hashKey;
			this.type = type;
		}


		/// <summary>
		/// Konstruktor. Ladowanie licencji z pliku.
		/// </summary>
		/// <param name="fileName">£cie¿ka do pliku licencji</param>
		private CryptoLicense(string fileName, Type type)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);

			// The first child node is taken as the licence element; its children are matched by
			// exact, case-sensitive names, and a repeated element overwrites the earlier one.
			XmlNode license = doc.FirstChild;
			for (int i = 0; i < license.ChildNodes.Count; i++)
			{
				XmlNode node = license.ChildNodes[i];
				if (node.Name == "name")
					name = node.InnerText;

				if (node.Name == "component")
					component = node.InnerText;

				if (node.Name == "signature")
					hashKey = Convert.FromBase64String(node.InnerText);
			}
			this.type = type;
		}

		/// <summary>
		/// Zwraca obiekt RSACryptoServiceProvider dla okreslonego assembly
		/// </summary>	
		private RSACryptoServiceProvider CryptoServiceProvider
		{ 
			get
			{
				if (rsa == null)
					rsa = Access.GetCryptoServiceProvider(type.Assembly);
				return rsa;
			}
		}

		/// <summary>
		/// Validacja licencji
		/// </summary>
		/// <returns>true jesli licencja jest poprawna</returns>
		public bool IsValid()
		{
			// A missing name element leaves name null, so such a licence is always invalid.
			if (name == null)
				return false;
			UnicodeEncoding converter = new UnicodeEncoding();
			// The signed data is the UTF-16 bytes of name followed by component; a null component
			// adds nothing to the string.
			byte[] x = converter.GetBytes(name + component);
			// Any exception, such as a null signature or an assembly without a key, counts as an
			// invalid licence.
			try
			{
				return CryptoServiceProvider.VerifyData(x, typeof(MD5CryptoServiceProvider), hashKey); 
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Szbykbsza metoda do sprawdzania licencji
		/// </summary>
		/// <returns></returns>
		public bool IsValidL()
		{
			// The result of the first check is kept for every later call.
			if (validL == -1)
				validL = IsValid() ? 1 : 0;

			return (validL == 1);
		}

		private ICryptoTransform CryptoTransform(RSAParameters a)
		{			
			TripleDES des = TripleDES.Create();
			// A 128-bit key and 64-bit block give a 16-byte key and an 8-byte IV: modulus bytes
			// 0-15 are the key and bytes 16-23 the IV.
			des.KeySize = 128;
			des.BlockSize = 64;

			byte[] key = new byte[des.KeySize / 8];
			byte[] vector = new byte[des.BlockSize / 8];

			Array.Copy(a.Modulus, 0, key, 0, key.Length);
			Array.Copy(a.Modulus, key.Length, vector, 0, vector.Length);

			return des.CreateDecryptor(key, vector);
		}


		/// <summary>
		/// Descyfrowanie danych
		/// </summary>
		/// <param name="encryptedData">Tekst zaszyfrowany</param>
		/// <returns>Dane jawne, odkodowane</returns>
		public string DecryptString(byte[] encryptedData)
		{
			RSAParameters a = CryptoServiceProvider.ExportParameters(false);

			ICryptoTransform transform = CryptoTransform(a);

			MemoryStream ms = new MemoryStream(encryptedData);
			CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Read);
			StreamReader sr = new StreamReader(cs); 
			
			try
			{
				return sr.ReadToEnd(); 
			}
			finally
			{
				// Closed from the outermost reader inwards.
				sr.Close();
				cs.Close();
				ms.Close();
			}
		}

		public static CryptoLicense CreateFromType(Type type)
		{
			//najpierw szukamy licencji na klase
			CryptoLicenseAttribute attrib = (CryptoLicenseAttribute)Attribute.GetCustomAttribute(type, typeof(CryptoLicenseAttribute), true);
			
			//jeœli nie ma takiej licencji to szukamy licencji przypisanej do modu³u
			if (attrib == null)
			{
				attrib = (CryptoLicenseAttribute)Attribute.GetCustomAttribute(type.Assembly, typeof(CryptoLicenseAttribute), true);
			}



			// The licence file is looked up in the application's base directory, not the current
			// directory.
			string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, attrib.LicenseFileName);
			if (!File.Exists(fileName))
				return new CryptoLicense(null, null, null, type);
			
			return new CryptoLicense(fileName, type);
		}
	}



	public class CryptoLicenseProvider
	{
		/// <summary>
		/// Holds invalid licences too, and nothing here removes entries, so a licence file added
		/// later is not seen within the same AppDomain.
		/// </summary>
		private static Hashtable validTypesCache = new Hashtable();

		private static CryptoLicense LoadLicense(Type type)
		{
			CryptoLicense license = CryptoLicense.CreateFromType(type);
			validTypesCache.Add(type, license);
			return license;
		}

		public static CryptoLicense Validate(Type type)
		{
			return Validate(type, true);
		}

		public static CryptoLicense Validate(Type type, bool validate)
		{
			// Hashtable allows reads alongside a single writer, so the first lookup takes no lock.
			CryptoLicense license = (CryptoLicense)validTypesCache[type];
			if (license == null)
			{
				lock(validTypesCache)
				{
					// Checked again under the lock so only one thread loads the licence;
					// Hashtable.Add throws on a key that is already present.
					license = (CryptoLicense)validTypesCache[type];
					if (license == null)
					{
						try
						{
							license = LoadLicense(type);
						}
						catch (Exception exc)
						{
							throw new LicenseInvalidException("Loading license failed: " + exc.Message, exc);
						}
					}
				}
			}
		
			// With validate false the licence is returned even when invalid, so the caller must
			// check it.
			if (validate && !license.IsValid())
				throw new LicenseInvalidException("License is invalid.");
			
			return license;
		}
	}

	/// <summary>
	/// Wyjatek wyrugiwany w przypadku proby uzycia klasy bez wlasciwej licencji
	/// </summary>
	public class LicenseInvalidException : Exception
	{
		/// <summary>
		/// Konstruktor
		/// <param name="message">Komunikat bledu</param>
		/// <param name="innerException">Wczesniejszy wyjatek</param>
		/// </summary>
		public LicenseInvalidException(string message, Exception innerException): base(message, innerException)
		{}


		/// <summary>
		/// Konstruktor
		/// <param name="message">Komunikat bledu</param>
		/// </summary>
		public LicenseInvalidException(string message): base(message)
		{}
	}



}

namespace Jalmetix.License
{
	/// <summary>
	/// Gives the RSA key of an assembly's strong name, which its licences are signed with.
	/// </summary>
	internal class Access
	{
		public static RSACryptoServiceProvider GetCryptoServiceProvider(Assembly assembly)
		{
			byte[] publicKey = assembly.GetName().GetPublicKey();
			// A key of 12 bytes or fewer has no key blob after the header.
			if (publicKey == null || publicKey.Length <= 12)
				throw new LicenseInvalidException("The assembly has no strong name key.");

			// a strong name key is a 12 byte header followed by a CryptoAPI public key blob
			byte[] blob = new byte[publicKey.Length - 12];
			Array.Copy(publicKey, 12, blob, 0, blob.Length);
			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
			rsa.ImportCspBlob(blob);
			return rsa;
		}
	}
}
