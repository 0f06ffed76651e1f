namespace Sollenix.Commons.Exceptions
{
    using System;

    /// <summary>
    /// Exception that describes error when external extension parsing
    /// </summary>
    public class ExtensionParseException : InvalidOperationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionParseException"/> class.
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="ex">Current exception</param>
        public ExtensionParseException(string message, Exception ex) : base(message, ex)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionParseException"/> class.
        /// </summary>
        /// <param name="message">Error message</param>
        public ExtensionParseException(string message) : base(message)
        {
        }
    }
}
