using System;

namespace Limilabs.Barcode
{
    /// <summary>
    /// The exception that is thrown if bad length detected.
    /// </summary>
    public class InvalidLengthException : Exception
    {
        /// <summary>
        /// Carries only a message; no inner exception or length values are kept.
        /// </summary>
        public InvalidLengthException(string message) : base(message) { }
    }
}
