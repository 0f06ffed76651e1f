using System;

namespace Sollenix.Commons.Orm
{
    /// <summary>
    /// This exception is thrown when there is an error in mapping CLR class to database table row.
    /// </summary>
    public class MappingException : Exception
    {
        /// <summary>
        /// Use for errors found while mapping a CLR class to a table row.
        /// </summary>
        public MappingException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying cause, e.g. a reflection or conversion failure.
        /// </summary>
        public MappingException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
