using System;

namespace Jalmetix
{
	/// <summary>
	/// Atrybut obsërugiwany przez poszczególne narzêdzia wykorzystwane do maskowania
	/// </summary>
	[AttributeUsage((AttributeTargets.Class | AttributeTargets.Interface))]
	class DoNotObfuscateAttribute : Attribute 
	{
		/// <summary>
		/// Marker only; it carries no data and applies to classes or interfaces.
		/// </summary>
		public DoNotObfuscateAttribute() : base()
		{ 
		}
	}
}
