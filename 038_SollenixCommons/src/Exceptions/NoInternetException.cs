namespace Sollenix.Commons.Exceptions
{
    using System;

    /// <summary>
    /// Exception that describes there is no Internet connection
    /// </summary>
    public class NoInternetException : InvalidOperationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NoInternetException"/> class.
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="innerException">Inner exception</param>
        public NoInternetException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoInternetException"/> class.
        /// </summary>
        public NoInternetException()
        {
        }
    }
}
