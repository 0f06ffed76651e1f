namespace Sollenix.Commons.Exceptions
{
    using System;

    /// <summary>
    /// Exception that describes error when invalid filtering rule
    /// </summary>
    public class InvalidRuleException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidRuleException"/> class.
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="ex">Current exception</param>
        public InvalidRuleException(string message, Exception ex) : base(message, ex)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidRuleException"/> class.
        /// </summary>
        /// <param name="message">Error message</param>
        public InvalidRuleException(string message) : base(message)
        {
        }
    }
}
