using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Settings;
using Sollenix.UI.Service;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using SolleNix.Sciter.Types;
using TinyMessenger;

namespace Sollenix.ViewModel.FilterEditor
{
    /// <summary>
    /// Support look for Adblocker's rules
    /// </summary>
    public class AdblockerFilterEditorViewModel : FilterEditorViewModel
    {
        /// <summary>
        /// Passes every argument to the base editor unchanged and in the same order, adding only
        /// the subscription type, which is always FilterSubscriptionType.Standard, so callers
        /// cannot choose it. The type goes between selectedFilterId and the user preferences
        /// service, so if the base constructor's parameters are reordered, this call must be
        /// updated to match. The constructor adds no state or checks of its own, so null services
        /// and the filter id reach the base exactly as given.
        /// </summary>
        public AdblockerFilterEditorViewModel(
            IClientFilterSubscriptionService clientFilterSubscriptionService,
            IClientAnnoyancesConsentDialogService clientAnnoyancesConsentDialogService,
            IClientFilterRuleService clientFilterRuleService,
            int selectedFilterId,
            IClientUserPreferencesFilterSubscriptionService clientUserPreferencesFilterSubscriptionService,
            ITinyMessengerHub hub,
            IMappingService<AnnoyancesBlockingSettings> annoyancesBlockingSettingsMappingService,
            IClientSettingsService clientSettingsService,
            IToggleGroupMappingService toggleGroupMappingService,
            IReloadableStorage<ProtectionSettings> protectionSettingsStorage,
            IReloadableStorage<DnsSettings> dnsSettingsStorage
            )
            : base(
                clientFilterSubscriptionService,
                clientAnnoyancesConsentDialogService,
                clientFilterRuleService,
                selectedFilterId,
                FilterSubscriptionType.Standard,
                clientUserPreferencesFilterSubscriptionService,
                hub,
                annoyancesBlockingSettingsMappingService,
                clientSettingsService,
                toggleGroupMappingService,
                protectionSettingsStorage,
                dnsSettingsStorage
                )
        {
        }
    }
}
