using System;

namespace Sollenix.UI.Exceptions
{
    /// <summary>
    /// Occurs when a custom filter is installed under a name that an installed filter already has
    /// </summary>
    public class CustomFilterNameExistsException : Exception
    {
        /// <summary>
        /// Constructs the exception
        /// </summary>
        /// <param name="message">Exception message</param>
        public CustomFilterNameExistsException(string message)
            : base(message)
        {
        }
    }
}
