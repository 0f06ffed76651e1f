using System;
using Sollenix.Global.Settings;
using Sollenix.Service.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Common;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// Migration to delete multiple startup keys from old registry locations to avoid double start of the program
    /// </summary>
    [MigrationConfig(9, nameof(MigrationDeleteObsoleteStartupKeys), NewVersion)]
    [TempWorkaround("Delete multiple startup keys from old registry locations to avoid starting of two and more instances")]
    public class MigrationDeleteObsoleteStartupKeys : IMigration<SettingsConfiguration>
    {
        private readonly IAdvancedSettingsService _advancedSettingsService;
        private const string NewVersion = "7.17.4661.0";
        // Obsolete startup key paths
        private static readonly string[] keys = { RegistryConstants.SOFTWARE_64_KEY + StartupWithWindows.SOLLENIX_STARTUP_4_KEY,
            RegistryConstants.SOFTWARE_86_KEY + StartupWithWindows.SOLLENIX_STARTUP_4_KEY };

        /// <inheritdoc />
        public MigrationDeleteObsoleteStartupKeys(IAdvancedSettingsService advancedSettingsService)
        {
            _advancedSettingsService = advancedSettingsService;
        }

        /// <inheritdoc />
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration __)
        {
            Logger.Info("Checking startup keys...");

            foreach (var key in keys)
            {
                try
                {
                    // Each failure is logged and skipped, so the second location is still tried if
                    // the first one throws.
                    RegistryUtils.DeleteValueIfNeeded(key, StartupWithWindows.SOLLENIX_KEY);
                }
                catch (Exception ex)
                {
                    Logger.Warn("Delete startup values error: {0}", ex.Message);
                }
            }

            // In case if the user has turned on startup setting, run UpgradeHelper.AddToStartup to turn on startup setting
            var isRunOnStartupEnabled = currentSettingsConfiguration.GeneralSettings?.IsRunOnStartup ?? false;
            if (isRunOnStartupEnabled)
            {
                UpgradeHelper.AddToStartup(_advancedSettingsService);
            }
        }
    }
}
