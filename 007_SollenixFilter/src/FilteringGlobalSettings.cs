using System;
using System.Net;
using System.Text;
using Sollenix.Commons.Network;
using Sollenix.Commons.Utils;
using Sollenix.Global;
using SystemUtils = Sollenix.Commons.SystemUtils;

namespace Sollenix.Filter
{
    /// <summary>
    /// Global filtering settings
    /// </summary>
    public class FilteringGlobalSettings
    {
        #region Constants

        // Parental control URL request format
        public const string PARENTAL_CONTROL_WEB_REQUEST_FORMAT = "http://pctrl.filterservice.example/check-parental-control-hash?prefixes={0}&sensitivity={1}";

        // URL of our service
        public const string SERVICE_URL = "http://api.filterservice.example";

        // Injection file names
        public const string INJECTION_STYLE_NAME = "sollenix-styles.css";
        private const string INJECTION_SCRIPT_NAME = "sollenix-script.js";
        private const string INJECTION_USERSCRIPT_NAME = "userscripts.js";
        private const string INJECTION_CONTENT_SCRIPT_NAME = "content-script.js";

        // URL for injection files
        public const string INJECTION_BASE_URL = BASE_AJAX_API_URL + "/injections/";
        /// <summary>
        /// These paths are relative to the filtered host, under the ajax API prefix.
        /// </summary>
        public const string INJECTION_STYLE_LOCAL_PATH = INJECTION_BASE_URL + INJECTION_STYLE_NAME;
        public const string INJECTION_SCRIPT_LOCAL_PATH = INJECTION_BASE_URL + INJECTION_SCRIPT_NAME;
        public const string INJECTION_CONTENT_SCRIPT_PATH = INJECTION_BASE_URL + INJECTION_CONTENT_SCRIPT_NAME;
        public const string INJECTION_USERSCRIPT_PATH = INJECTION_BASE_URL + INJECTION_USERSCRIPT_NAME;

        public const string SUBSCRIPTION_HOST = "subscriptions.filterservice.example";

        /// <summary>
        /// Replaced by json with browser API actions.
        /// </summary>
        public const string JSON_PLACEHOLDER = "{JSON_PLACEHOLDER}";

        // API URL prefixes
        public const string BASE_AJAX_API_URL = "/sollenix-ajax-api";
        /// <summary>
        /// Both mapping constants end in "*" so the pattern covers every path below the prefix.
        /// </summary>
        public const string AJAX_API_URL = BASE_AJAX_API_URL + "/api";
        public const string WEB_SOCKET_API_URL = "/sollenix-ws-api/api";

        // API URL prefixes for FilteringProxyServerHelper.FilterDomains method
        public const string BROWSER_API_SERVLET_MAPPING = WEB_SOCKET_API_URL + "*";
        public const string BROWSER_API_AJAX_MAPPING = BASE_AJAX_API_URL + "/api*";

        // URL pattern format for injection files
        public const string INJECTION_URL_FORMAT = "//{0}{1}?{2}";

        // URL params to optimize cache
        public const string INJECTION_URL_TIMESTAMP_PARAM = "ts";

        // URL param to specify css url
        public const string INJECTION_URL_DOMAIN_PARAM = "domain";

        // URL param to specify inject mask
        public const string INJECTION_URL_INJECT_MASK_PARAM = "mask";

        // URL param to specify script name
        public const string INJECTION_URL_USERSCRIPT_NAME = "name";

        // URL param to specify css selector limit
        public const string CSS_URL_SELECTOR_LIMIT_PARAM = "limit";

        // HTML link template (used for injection)
        private const string CSS_LINK_FORMAT = "<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}\"/>";

        // HTML script template (used for injection)
        private const string SCRIPT_LINK_FORMAT = "<script src=\"{0}\" nonce=\"{1}\" type=\"text/javascript\"></script>";

        // Information about blocked page
        public const int BLOCKED_PAGE_STATUS_CODE = 500;
        public const string BLOCKED_PAGE_STATUS_DESCRIPTION = "Request Blocked";

        // Body of a blocked script response
        public static readonly byte[] BLOCKED_BY_SOLLENIX_JS_MESSAGE =
            HttpUtils.DefaultHttpEncoding.GetBytes("/* Blocked by Sollenix */");

        // Body of a blocked HTML response
        public static readonly byte[] BLOCKED_BY_SOLLENIX_HTML_MESSAGE =
            HttpUtils.DefaultHttpEncoding.GetBytes("<!--//Blocked by Sollenix-->");

        // Keep alive timeout
        public const int SERVER_KEEP_ALIVE_TIMEOUT = 5000;

        /// <summary>
        /// When set to true, injection files are cached as uncompressed files,
        /// and compression is done on the fly for each request when supported by client
        /// </summary>
        public const bool INJECTION_CACHE = true;

        // Injection file content compression
        public static bool InjectionCompression { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether page statistics should be injected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [inject page statistics]; otherwise, <c>false</c>.
        /// </value>
        public static bool InjectPageStatistics
        {
            // Page statistics are injected only when logging is at Verbose.
            get { return Logger.Level == System.Diagnostics.TraceLevel.Verbose; }
        }

        /// <summary>
        /// Format: GUID without hyphens in the most compact character form: 32 consecutive hexadecimal digits.
        /// </summary>
        /// <value>The nonce.</value>
        public static string Nonce { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Wraps string with a link to CSS file
        /// </summary>
        /// <param name="cssUrl">URL of CSS file</param>
        /// <returns>Generated string</returns>
        public static string WrapStyleLink(string cssUrl)
        {
            return string.Format(CSS_LINK_FORMAT, cssUrl);
        }

        /// <summary>
        /// Wraps string with a link to script file
        /// </summary>
        /// <param name="scriptUrl">URL of script file</param>
        /// <returns>Generated string</returns>
        public static string WrapScriptLink(string scriptUrl)
        {
            // Same nonce for every page for the lifetime of the process.
            return string.Format(SCRIPT_LINK_FORMAT, scriptUrl, Nonce);
        }

        /// <summary>
        /// Wraps string with a script tag
        /// </summary>
        /// <param name="scriptContent">Content to be wrapped</param>
        /// <returns>Generated string</returns>
        public static string WrapScriptContent(string scriptContent)
        {
            var sb = new StringBuilder();

            sb.AppendFormat("<script type=\"text/javascript\" nonce=\"{0}\">", Nonce);
            sb.AppendLine();

            sb.Append(scriptContent);
            sb.AppendLine("</script>");

            return sb.ToString();
        }

        /// <summary>
        /// Wraps script in a try/catch and some error logging.
        /// </summary>
        /// <param name="builder">String builder that contains script code</param>
        public static string WrapScriptCode(StringBuilder builder)
        {
            // Script execution should be strictly wrapped in try..catch block
            // Otherwise we will fail to call callback handler from injected script
            // Which is not critical but may be unexpected

            builder.Insert(0, "try {");

            // Inserted at index 0 and appended so the whole existing builder content sits inside
            // try; the builder itself is modified.
            builder.Append("} catch (ex) {\n            if (typeof console != 'undefined' && console.error) {\n            console.error('Error in AG script');\n            console.error(ex);\n                }\n            }");
            builder.AppendLine();

            return builder.ToString();
        }

        /// <summary>
        /// Wraps script to the anonymous function
        /// </summary>
        /// <param name="script">Script text</param>
        public static string WrapScriptAnonymous(string script)
        {
            var sb = new StringBuilder();

            // Wrapping in a function keeps the script's variables out of the page's global scope.
            sb.Append("(function() {");
            sb.Append(script);
            sb.Append("})();");

            return sb.ToString();
        }

        #endregion

        static FilteringGlobalSettings()
        {
            InjectionCompression = true;

            // Gives Regex instances built without an explicit timeout a 5-second default in this
            // AppDomain.
            AppDomain.CurrentDomain.SetData("REGEX_DEFAULT_MATCH_TIMEOUT", TimeSpan.FromSeconds(5));
            
            // Token for injection nonces (Content Security Policy)
            Nonce = Guid.NewGuid().ToString("N");

            HttpUtils.DisableExpect100Continue();
            HttpUtils.DisableUriCanonicalizeAsFilePath();

            // Enable TLS 1.2 support
            try
            {
                // OR-ed in so protocols already enabled stay on.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            }
            catch (NotSupportedException)
            {
                Logger.Info("TLS v1.2 can not be supported, cannot change security protocol. Current .Net version is {0}", SystemUtils.DotNetVersion);
            }
            catch (Exception ex)
            {
                Logger.Verbose("Setting secutity protocol failed with an error {0}. Current .Net version is {1}", ex, SystemUtils.DotNetVersion);
            }
        }
    }
}
