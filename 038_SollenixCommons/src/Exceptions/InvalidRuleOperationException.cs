namespace Sollenix.Commons.Exceptions
{
    using System;

    /// <summary>
    /// Exception that describes error when filtering rule operation is invalid
    /// </summary>
    public class InvalidRuleOperationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidRuleOperationException"/> class.
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="ex">Current exception</param>
        public InvalidRuleOperationException(string message, Exception ex) : base(message, ex)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidRuleOperationException"/> class.
        /// </summary>
        /// <param name="message">Error message</param>
        public InvalidRuleOperationException(string message) : base(message)
        {
        }
    }
}
