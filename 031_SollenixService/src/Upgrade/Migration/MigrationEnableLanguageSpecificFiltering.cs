using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Settings;
using Sollenix.Service.AdBlocker;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// Migration that enables language specific filtering based on filter category status in filtering rules
    /// </summary>
    [MigrationConfig(40.0f, "MigrationEnableLanguageSpecificFiltering", "8.0.5561.0")]
    public class MigrationEnableLanguageSpecificFiltering : IMigration<SettingsConfiguration>
    {
        /// <summary>
        /// Based on the version formatter: release_number.build_number.0.0
        /// </summary>
        private const string MigrationVersion = "8.0.5561.0";

        private readonly IFilterSubscriptionStateService _filterSubscriptionStateService;

        /// <summary>
        /// Initializes a new instance of the <see cref="MigrationEnableLanguageSpecificFiltering" /> class.
        /// </summary>
        /// <param name="filterSubscriptionStateService">The filter subscription state service.</param>
        public MigrationEnableLanguageSpecificFiltering(IFilterSubscriptionStateService filterSubscriptionStateService)
        {
            _filterSubscriptionStateService = filterSubscriptionStateService;
        }

        /// <inheritdoc />
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            // Current settings are only checked for null here; the decision below is based on the
            // updated settings.
            if (currentSettingsConfiguration?.ProtectionSettings == null)
            {
                Logger.Verbose("Skipping migration - current protection settings are undefined");
                return;
            }

            // Check if language specific filtering is already enabled
            if (updatedSettingsConfiguration.ProtectionSettings.IsLanguageSpecificFilteringEnabled)
            {
                Logger.Verbose("Skipping migration - language specific filtering is already enabled");
                return;
            }

            // Check if any enabled filter of the language-specific group is installed
            var installedFilterSubscriptions = _filterSubscriptionStateService.GetInstalledFilterSubscriptions(true, default(FilterSubscriptionType));
            // Group 7 is treated as the language-specific group; any enabled filter in it is
            // enough.
            var regionalFilterInstalled = installedFilterSubscriptions.Any(x => x.GroupId == 7);

            // Without regional filters the setting keeps its current value and is not forced off.
            if (!regionalFilterInstalled)
            {
                Logger.Verbose("Skipping migration - no regional filters are installed");
                return;
            }

            Logger.Info("Enabling language specific filtering because regional filters are installed");

            // Enable language specific filtering
            updatedSettingsConfiguration.ProtectionSettings.IsLanguageSpecificFilteringEnabled = true;
        }
    }
}
