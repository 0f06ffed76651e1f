using System;

namespace Sollenix.Service.Exceptions
{
    /// <summary>
    /// Thrown when applications meta files inconsistent
    /// </summary>
    public class ApplicationsMetaInconsistentException : Exception
    {
        /// <summary>
        /// Constructor for <see cref="ApplicationsMetaInconsistentException"/>
        /// </summary>
        /// <param name="message">Exception message</param>
        public ApplicationsMetaInconsistentException(string message) : base(message)
        {
        }
    }
}
