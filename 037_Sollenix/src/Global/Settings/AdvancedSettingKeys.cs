/*
 * Holds string constants for advanced-setting keys. Each one is fixed at compile time by joining
 * the prefix "AdvancedSettings" to nameof of the constant itself, so AllowQuic yields
 * "AdvancedSettingsAllowQuic" and every key string follows its member name.
 */
namespace Sollenix.Global.Settings
{
    /// <summary>
    /// Keys of the 7.* advanced settings entries that MigrationAdvancedSettingsToWindowsAdvancedSettings2 reads and
    /// the first commit's key table (Constants.ADVANCED_SETTINGS_*) does not hold. Their stored values are not in the
    /// first commit; they follow the form of the keys there: "AdvancedSettings" and the name.
    /// </summary>
    public static class AdvancedSettingKeys
    {
        /// <summary>
        /// Because nameof supplies the suffix, renaming a constant changes its key string too, and
        /// values stored under the old string would then no longer be found by that key.
        /// </summary>
        public const string AdblockBlockingMode = "AdvancedSettings" + nameof(AdblockBlockingMode);
        public const string AllowEch = "AdvancedSettings" + nameof(AllowEch);
        public const string AllowQuic = "AdvancedSettings" + nameof(AllowQuic);
        public const string CompressHttpBody = "AdvancedSettings" + nameof(CompressHttpBody);
        /// <summary>
        /// The name's casing is kept exactly, so this key is "AdvancedSettingsDnsAllowHTTP3" with
        /// HTTP in capitals.
        /// </summary>
        public const string DnsAllowHTTP3 = "AdvancedSettings" + nameof(DnsAllowHTTP3);
        public const string EnableParallelUpstreamQuery = "AdvancedSettings" + nameof(EnableParallelUpstreamQuery);
        public const string EnableServfailOnUpstreamsFailure = "AdvancedSettings" + nameof(EnableServfailOnUpstreamsFailure);
        public const string EnforceCtCompliance = "AdvancedSettings" + nameof(EnforceCtCompliance);
        /// <summary>
        /// This key and ExcludedIpRangesList below are separate entries,
        /// "AdvancedSettingsExcludeIpRanges" and "AdvancedSettingsExcludedIpRangesList", despite
        /// their similar names.
        /// </summary>
        public const string ExcludeIpRanges = "AdvancedSettings" + nameof(ExcludeIpRanges);
        public const string ExcludedIpRangesList = "AdvancedSettings" + nameof(ExcludedIpRangesList);
        public const string FilterFlash = "AdvancedSettings" + nameof(FilterFlash);
        public const string FragmentationDelay = "AdvancedSettings" + nameof(FragmentationDelay);
        public const string IncreaseFirstPacketSize = "AdvancedSettings" + nameof(IncreaseFirstPacketSize);
        public const string OcspCheck = "AdvancedSettings" + nameof(OcspCheck);
        public const string SecureDnsFilteringMethod = "AdvancedSettings" + nameof(SecureDnsFilteringMethod);
        public const string TcpKeepalive = "AdvancedSettings" + nameof(TcpKeepalive);
        public const string TcpKeepaliveIdleInterval = "AdvancedSettings" + nameof(TcpKeepaliveIdleInterval);
        public const string TcpKeepaliveTimeout = "AdvancedSettings" + nameof(TcpKeepaliveTimeout);
        public const string TransparentDns = "AdvancedSettings" + nameof(TransparentDns);
        public const string WifiExclusionsDns = "AdvancedSettings" + nameof(WifiExclusionsDns);
    }
}
