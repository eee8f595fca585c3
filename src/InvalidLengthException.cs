/*
 * Exception for input of the wrong length; it passes its message on to Exception.
 */
using System;

namespace Jalmetix.Barcode
{
    public class InvalidLengthException : Exception
    {
        public InvalidLengthException(string message) : base(message) { }
        
    }
}
