using System;

namespace Sollenix.Core.Api.ProxyServer.Exceptions
{
    /// <summary>
    /// Exception indicating that the client doesn't have sufficient permissions
    /// to perform the requested operation.
    /// </summary>
    public class InvalidCallerException : InvalidOperationException
    {
        /// <summary>
        /// Creates instance of the InvalidCallerException
        /// </summary>
        public InvalidCallerException(string errorMessage)
            : base(errorMessage)
        {
        }

        /// <summary>
        /// Creates instance of the InvalidCallerException
        /// </summary>
        public InvalidCallerException(string errorMessage, Exception innerException)
            : base(errorMessage, innerException)
        {
        }
    }
}
