/*
 * URL paths and cookie names shared by the filter; the API and injection URLs are built from
 * BASE_API_URL.
 */
using System;

namespace Sollenix.Filter
{
    /// <summary>
    /// Constants for filter
    /// </summary>
    class Constants
    {
        public const String BASE_API_URL = "/sollenix-ajax-api";
        public const String API_URL = BASE_API_URL + "/api";
        /// <summary>
        /// The trailing slash lets names be appended directly.
        /// </summary>
        public const String INJECTIONS_BASE_URL = BASE_API_URL + "/injections/";
        /// <summary>
        /// The trailing '*' matches any path that starts with the base.
        /// </summary>
        public const String STATIC_SERVLET_MAPPING = "/sollenix-ajax-api/assistant*";
        public const String BROWSER_API_SERVLET_MAPPING = "/sollenix-ajax-api/api*";
        public const String WHITELIST_COOKIE_SAFEBROWSING = "__sollenix_sb_whitelisted";
        /// <summary>
        /// The parental filter checks the request Cookie header for this name.
        /// </summary>
        public const String WHITELIST_COOKIE_PARENTAL_CONTROL = "__sollenix_parental_whitelisted";
    }
}
