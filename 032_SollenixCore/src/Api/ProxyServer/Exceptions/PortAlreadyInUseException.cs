using System;

namespace Sollenix.Core.Api.ProxyServer.Exceptions
{
    /// <summary>
    /// Exception indicating that specified TCP port or socket is already in use.
    /// </summary>
    public class PortAlreadyInUseException : InvalidOperationException
    {
        /// <summary>
        /// Creates instance of the PortAlreadyInUseException
        /// </summary>
        public PortAlreadyInUseException(string errorMessage)
            : base(errorMessage)
        {
        }

        /// <summary>
        /// Creates instance of the PortAlreadyInUseException
        /// </summary>
        public PortAlreadyInUseException(string errorMessage, Exception innerException)
            : base(errorMessage, innerException)
        {
        }
    }
}
