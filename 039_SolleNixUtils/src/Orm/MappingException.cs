using System;

namespace SolleNix.Utils.Orm
{
	/// <summary>
	/// Represents an exception which occurred during the mapping.
	/// </summary>
    public class MappingException : Exception
    {
        /// <summary>
        /// Creates a new instance of the <see cref="MappingException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public MappingException(string message) : this(message, null)
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MappingException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or <c>null</c> if no inner exception is specified.</param>
        public MappingException(string message, Exception innerException) : base(message, innerException)
        {
            
        }

    }
}
