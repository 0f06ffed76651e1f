using System.Linq;

namespace Sollenix.Commons.Model.UserConfiguration
{
    /// <summary>
    /// Class for keeping error codes, which are returned by service to frontends,
    /// when they call it for applying configurations.
    /// </summary>
    public class ErrorCodes
    {
        /// <summary>
        /// Error code shows, that preferences import is failed.
        /// </summary>
        public const string APPLY_PREFS_ERROR_CODE = "apply_error_prefs";

        /// <summary>
        /// Error code shows, that adding or changing of some filters from backend
        /// or user filters is unsuccessfull.
        /// </summary>
        public const string APPLY_IMPORT_FILTERS_ERROR_CODE = "apply_error_filters";

        /// <summary>
        /// Error code shows, that adding of dns filters is unsuccessful.
        /// </summary>
        public const string APPLY_DNS_FILERS_ERROR_CODE = "apply_error_dns_filters";

        /// <summary>
        /// Error code shows, that application of user extensions is unsuccessful.
        /// </summary>
        public const string APPLY_EXTENSIONS_ERROR_CODE = "apply_error_extensions";

        /// <summary>
        /// Error code shows, that import of dns servers is unsuccessful.
        /// </summary>
        public const string APPLY_DNS_SERVERS_ERROR_CODE = "apply_error_dns_servers";

        /// <summary>
        /// Unlike the apply_error_* codes, this value has no prefix. Frontends compare the literal
        /// string, so any change must be made on their side too.
        /// </summary>
        public const string BROKEN_URL_ERROR = "broken_url";
    }
}
