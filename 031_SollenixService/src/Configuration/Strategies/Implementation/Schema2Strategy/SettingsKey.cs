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
        /// See Also -> <see cref="Sollenix.Service.Configuration.Strategies.Implementation.Schema1Strategy.SettingsKey.IMPORT_PARAMETERS" />
        /// </summary>
        public static readonly List<string> IMPORT_PARAMETERS = new List<string>(SHARED_IMPORT_PARAMETERS)
        {
            ADBLOCKER_ENABLED,
            BLOCK_TRACKERS_KEY,
            VERSION_CODE,
            DNS_CUSTOM_FILTERS_KEY,
            USERSCRIPTS_KEY
        };
    }
}
