namespace Sollenix.Commons.Exceptions
{
    using System;

    /// <summary>
    /// Exception is thrown when there is a bad attempt to bind a license key
    /// </summary>
    public class CannotBindLicenseKeyException : InvalidOperationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CannotBindLicenseKeyException"/> class.
        /// </summary>
        public CannotBindLicenseKeyException()
        {
        }
    }
}
