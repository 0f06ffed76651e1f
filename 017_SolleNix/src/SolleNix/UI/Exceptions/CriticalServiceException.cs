using System;

namespace Sollenix.UI.Exceptions
{
    /// <summary>
    /// Occurs if service is available but it is triggered critical service fallback.
    /// </summary>
    public class CriticalServiceException : Exception
    {
        /// <summary>
        /// Exception constructor 
        /// </summary>
        /// <param name="message">Exception message</param>
        public CriticalServiceException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Exception constructor with inner exception
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="exception">Inner exception</param>
        public CriticalServiceException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
