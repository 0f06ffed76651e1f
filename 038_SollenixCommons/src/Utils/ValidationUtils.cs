using System;

namespace Sollenix.Commons.Utils
{
    /// <summary>
    /// Validation helpers.
    /// </summary>
    public static class ValidationUtils
    {
        /// <summary>
        /// True for an absolute http or https URL.
        /// </summary>
        public static bool IsValidUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri)
                   && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
    }
}
