namespace Sollenix.Service.Exceptions
{
    using System;

    /// <summary>
    /// Thrown when failed to import user configuration
    /// </summary>
    public class ImportUserConfigurationException : ArgumentException
    {
        /// <summary>
        /// Creates instance of <see cref="ImportUserConfigurationException"/>
        /// </summary>
        /// <param name="errorCode">Error codes</param>
        /// <param name="exception">Exception</param>
        public ImportUserConfigurationException(string errorCode, Exception exception)
            : base(errorCode, exception)
        { }

        /// <summary>
        /// Creates instance of <see cref="ImportUserConfigurationException"/>
        /// </summary>
        /// <param name="errorCode">Error codes</param>
        public ImportUserConfigurationException(string errorCode)
            : base(errorCode)
        { }
    }
}
