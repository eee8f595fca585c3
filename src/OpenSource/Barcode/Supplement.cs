/*
 * Base for add-on supplement symbols. GetSupplement picks the two- or five-digit subclass from the
 * number's length, and AddArray lets subclasses append patterns into one result array.
 */
using System;

namespace Jalmetix.Barcode
{
	public abstract class Supplement
	{
		protected byte[] SupplementData = null;

		public abstract byte[] GetData();

		protected void AddArray(byte[] result, ref int resultIndex, byte[] numPattern)
		{
			numPattern.CopyTo(result, resultIndex);
			resultIndex += numPattern.Length;
		}

		public static Supplement GetSupplement(string number)
		{
			switch (number.Length)
			{
				case 2:
					return new TwoDigitSupplement(number);
				case 5:
					return new FiveDigitSupplement(number);
				default:
					throw new InvalidLengthException("Supplement length is invalid.");
			}
		}
	}
}
