using System;

namespace Sollenix.Core.Api.ProxyServer.Exceptions
{
    /// <summary>
    /// Exception indicating error when trying to connect to the event loop shared instance.
    /// </summary>
    public class EventLoopErrorException : InvalidOperationException
    {
        /// <summary>
        /// Creates instance of the EventLoopErrorException
        /// </summary>
        public EventLoopErrorException(string errorMessage)
            : base(errorMessage)
        {
        }

        /// <summary>
        /// Creates instance of the EventLoopErrorException
        /// </summary>
        public EventLoopErrorException(string errorMessage, Exception innerException)
            : base(errorMessage, innerException)
        {
        }
    }
}
