namespace Sollenix.Service.Helper
{
    /// <summary>
    /// Versions the settings upgrade compares with (EntireConfigurationService).
    /// </summary>
    public static class SettingsUpgradeConstants
    {
        /// <summary>
        /// The last application version that wrote custom settings in the old format. The first
        /// commit does not hold it: with no parsable value the caller skips the old-format merge.
        /// </summary>
        public const string LastVersionWithOldCustomSettingsFormat = null;
    }
}
