/*
 * Exception type that carries only a message and no inner exception.
 */
using System;

namespace Sollenix.UI.Exceptions
{
    public class SdkVersionMismatchException : Exception
    {
        public SdkVersionMismatchException(string message) : base(message)
        {
        }
    }
}
