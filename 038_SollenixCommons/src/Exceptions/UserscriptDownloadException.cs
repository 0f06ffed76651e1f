namespace Sollenix.Commons.Exceptions
{
    using System;

    /// <summary>
    /// Exception that describes error when userscript downloading
    /// </summary>
    public class UserscriptDownloadException : InvalidOperationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserscriptDownloadException"/> class.
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="innerException">Current exception</param>
        public UserscriptDownloadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserscriptDownloadException"/> class.
        /// </summary>
        /// <param name="message">Error message</param>
        public UserscriptDownloadException(string message) : base(message)
        {
        }
    }
}
