namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema2Strategy
{
    using System.Collections.Generic;

    /// <inheritdoc cref="SettingsKeyBase"/>
    public class SettingsKey : SettingsKeyBase
    {
        /// <summary>
        /// Block trackers protection setting key of url params
        /// </summary>
        public const string BLOCK_TRACKERS_KEY = "stealth.block_trackers";

        /// <summary>
        /// Custom DNS-level filters key
        /// </summary>
        public const string DNS_CUSTOM_FILTERS_KEY = "dns.custom_filters";

        /// <summary>
        /// URL userscripts key to use
        /// </summary>
        public const string USERSCRIPTS_KEY = "userscripts";

        /// <summary>
        /// Userscript URLs of older links; "_ext" keeps it apart from the custom filters key (the parser's comment).
        /// </summary>
        public const string EXTENSIONS_USERFILTER = CUSTOM_FILTERS_KEY + "_ext";

        /// <summary>
        /// "Filter with the native API only" flag of the report; the key is not in the first commit and stands as its name.
        /// </summary>
        public const string USE_ONLY_NATIVE_API_FILTERING = "use_only_native_api_filtering";

        /// <summary>
        /// See Also -> <see cref="Sollenix.Service.Configuration.Strategies.Implementation.Schema1Strategy.SettingsKey.IMPORT_PARAMETERS" />
        /// </summary>
        public static readonly List<string> IMPORT_PARAMETERS = new List<string>(SHARED_IMPORT_PARAMETERS)
        {
            IS_ADBLOCKING_ENABLED_KEY,
            BLOCK_TRACKERS_KEY,
            VERSION_CODE,
            DNS_CUSTOM_FILTERS_KEY,
            USERSCRIPTS_KEY
        };
    }
}
