namespace Sollenix.Service.License
{
    public partial class LicenseService
    {
        /// <summary>
        /// The two values LicenseService reads from a Constants class the first commit does not hold. No file holds
        /// their values: each stands as its own name (written from LicenseService's use; not the product's values).
        /// Nested, so that the other Constants classes the service's files import stay unambiguous.
        /// </summary>
        private static class Constants
        {
            /// <summary>
            /// Registry sub-key appended to RegistryConstants.HKLM_SOFTWARE_KEY (hence the leading separator) that holds the licence key value.
            /// </summary>
            internal const string HS = @"\HS";

            /// <summary>
            /// Salt of the MD5 key LicenseService hands to InternetUtils.SetInit.
            /// </summary>
            internal const string ANTI_INJECTION = "ANTI_INJECTION";
        }
    }
}
