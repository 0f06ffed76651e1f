using System;

namespace Sollenix.UI.Exceptions
{
    /// <summary>
    /// Occurs when can't install extension
    /// </summary>
    public class ExtensionInstallException : Exception
    {
        /// <summary>
        /// Constructs the exception
        /// </summary>
        /// <param name="message">Exception message</param>
        public ExtensionInstallException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructs the exception with inner exception
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">Inner exception</param>
        public ExtensionInstallException(string message, Exception innerException)
            : base(message, innerException)
        {
        
        }
    }
}
