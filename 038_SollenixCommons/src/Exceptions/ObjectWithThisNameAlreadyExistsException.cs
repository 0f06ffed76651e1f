namespace Sollenix.Commons.Exceptions
{
    using System;

    /// <summary>
    /// Exception that describes error when dynamic object with such name already exists
    /// </summary>
    public class ObjectWithThisNameAlreadyExistsException : InvalidOperationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectWithThisNameAlreadyExistsException"/> class.
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="ex">Current exception</param>
        public ObjectWithThisNameAlreadyExistsException(string message, Exception ex) : base(message, ex)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectWithThisNameAlreadyExistsException"/> class.
        /// </summary>
        /// <param name="message">Error message</param>
        public ObjectWithThisNameAlreadyExistsException(string message) : base(message)
        {
        }

    }
}
