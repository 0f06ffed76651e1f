using System;

namespace Sollenix.Core.Api.Driver
{
    /// <summary>
    /// Class StartDriverFailedException is used to signalize that driver starting has failed.
    /// </summary>
    public class StartDriverFailedException : InvalidOperationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StartDriverFailedException"/> class.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        public StartDriverFailedException(string errorMessage)
            : base(errorMessage)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StartDriverFailedException"/> class.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="innerException">The inner exception.</param>
        public StartDriverFailedException(string errorMessage, Exception innerException)
            : base(errorMessage, innerException)
        {
        }
    }
}
