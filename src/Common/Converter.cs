namespace Jalmetix.Barcode.Common
{
    /// <summary>
    /// Byte array helpers shared by the symbologies.
    /// </summary>
    internal static class Converter
    {
        /// <summary>
        /// Returns a copy of the array with the value appended.
        /// </summary>
        public static byte[] AddByteToArray(byte[] array, byte value)
        {
            // Always allocates a new array, so callers must assign the result back.
            byte[] result = new byte[array.Length + 1];
            array.CopyTo(result, 0);
            result[array.Length] = value;
            return result;
        }

        /// <summary>
        /// Copies the array into result at offset and moves offset past it.
        /// </summary>
        public static void AddArray(byte[] result, ref int offset, byte[] array)
        {
            // Result must have room from offset onward, or CopyTo throws. Advancing offset lets
            // successive calls pack the arrays end to end.
            array.CopyTo(result, offset);
            offset += array.Length;
        }
    }
}
