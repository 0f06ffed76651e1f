namespace Sollenix.Service.Exceptions
{
    using System;

    /// <summary>
    /// Exception that indicates settings import operation was failed
    /// </summary>
    public class SettingsImportFailedException : Exception
    {
        /// <summary>
        /// Constructor for <see cref="SettingsImportFailedException"/>
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">Innner exception</param>
        public SettingsImportFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
