namespace Sollenix.Commons.Exceptions
{
    using System;

    using Sollenix.Commons.Model.License;

    /// <summary>
    /// Exception that describes error when license key is invalid
    /// </summary>
    public class WrongLicenseKeyException : InvalidOperationException
    {
        /// <summary>
        /// License status
        /// </summary>
        private readonly ApplicationKeyStatus applicationKeyStatus;

        /// <summary>
        /// Initializes a new instance of the <see cref="WrongLicenseKeyException"/> class.
        /// </summary>
        /// <param name="applicationKeyStatus">License status.</param>
        public WrongLicenseKeyException(ApplicationKeyStatus applicationKeyStatus)
            : base(string.Format("Wrong licenseKey status: {0}", applicationKeyStatus))
        {
            // The status is also put into the message, for example "Wrong licenseKey status:
            // <status>", so it appears in logs even where this property is not read.
            this.applicationKeyStatus = applicationKeyStatus;
        }

        /// <summary>
        /// Gets license status
        /// </summary>
        /// <returns>License status</returns>
        public ApplicationKeyStatus ApplicationKeyStatus
        {
            get
            {
                // This returns the status captured at construction. It is read-only, so it cannot
                // differ from the message text.
                return this.applicationKeyStatus;
            }
        }
    }
}
