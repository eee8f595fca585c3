/*
 * Exception whose Message lists the allowed characters. The text is built in the constructor and
 * returned by the overridden Message property.
 */
using System;

namespace Jalmetix.Barcode
{
    public class InvalidCharactersException : Exception
    {
        string message;
        public override string Message { get { return this.message; } }
        public InvalidCharactersException(string validChars) : base()
        {
            this.message = string.Format("Only following characters are valid: '{0}'.", validChars);
        }
    }
}
