namespace Sollenix.Service.Helper.ProtocolV1
{
    using Sollenix.Global.Settings;
    using Sollenix.Service.FilterListManager;
    using Sollenix.Service.FilterListManager.Migrated;
    using Sollenix.Service.Models.Models.Obsolete.Settings;
    using Sollenix.Service.Upgrade.Migration;

    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Files;

    using System.IO;

    /// <summary>
    /// A class for compatibility with older versions.
    /// Do not edit, do not use
    /// </summary>
    public class ProtocolV1Migration : IProtocolMigrationService
    {
        private readonly IFilterManagerService filterManagerService;
        private readonly IFilterManagerStateService filterManagerStateService;

        public string ProtocolVersion => Sollenix.Commons.SettingProtocolVersionConstants.ProtocolVersion1;

        public ProtocolV1Migration(IFilterManagerService managerService, IFilterManagerStateService filterManagerStateService)
        {
            this.filterManagerService = managerService;
            this.filterManagerStateService = filterManagerStateService;
        }

        public void MigrateFilterSubscription(
            SettingsConfiguration updatedSettingsConfiguration,
            TempDirectory tempDirectory)
        {
            if (updatedSettingsConfiguration.ProtocolVersion == Sollenix.Commons.SettingProtocolVersionConstants.ProtocolVersion1)
            {
                Logger.Info(
                    "[{0}.MigrateFilterSubscription] Migration of all filter subscriptions is not required, the protocol version is {1}",
                    nameof(ProtocolV1Migration),
                    updatedSettingsConfiguration.ProtocolVersion);
                return;
            }

            var filterSubscriptionRulesList =
                ProtocolV1SettingConfigurationParseHelper.ParseFilterSubscriptionRules(
                    updatedSettingsConfiguration,
                    Path.Combine(
                        tempDirectory.Path,
                        "FilterRules"),
                    Path.Combine(
                        tempDirectory.Path,
                        "DisabledRules"));

            var legacyFilterSubscriptions = ((OldSettingsConfiguration)updatedSettingsConfiguration).FilterSubscriptions;
            if (legacyFilterSubscriptions == null)
            {
                Logger.Info(
                    "[{0}.MigrateFilterSubscription] List of filter subscriptions is empty, migration is not required",
                    nameof(ProtocolV1Migration));
                return;
            }

            var legacyFilterSubscriptionSettings = ((OldSettingsConfiguration)updatedSettingsConfiguration).FilterSubscriptionSettings;

            // Transferring filters to the FiltersManager.
            MigrationFiltersToManager.TransferFilters(
                legacyFilterSubscriptions,
                filterSubscriptionRulesList,
                legacyFilterSubscriptionSettings,
                filterManagerService,
                filterManagerStateService);
        }
    }
}
