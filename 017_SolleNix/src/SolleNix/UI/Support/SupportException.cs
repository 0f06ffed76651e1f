/*
 * Exception derived from ApplicationException that carries only a message.
 */
using System;

namespace Sollenix.UI.Support
{
    internal class SupportException : ApplicationException
    {
        public SupportException(string message) : base(message) { }
    }
}
