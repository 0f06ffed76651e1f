using System;

namespace Sollenix.Core.Api.ProxyServer.Exceptions
{
    /// <summary>
    /// Exception indicating that the client don't have enough permissions to listen the port
    /// </summary>
    public class ListenAccessDeniedException : InvalidOperationException
    {
        /// <summary>
        /// Creates instance of the ListenAccessDeniedException
        /// </summary>
        public ListenAccessDeniedException(string errorMessage)
            : base(errorMessage)
        {
        }

        /// <summary>
        /// Creates instance of the ListenAccessDeniedException
        /// </summary>
        public ListenAccessDeniedException(string errorMessage, Exception innerException)
            : base(errorMessage, innerException)
        {
        }
    }
}
