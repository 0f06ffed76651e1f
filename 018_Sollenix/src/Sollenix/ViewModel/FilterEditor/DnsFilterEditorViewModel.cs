/*
 * Specializes the shared filter editor for DNS filter subscriptions. The constructor passes every
 * service to the base class with the subscription type fixed to FilterSubscriptionType.Dns. It
 * also keeps its own reference to the user-preferences service. The two overrides give the base
 * class a throttle key taken from the localized string table. They also route the subscription
 * search text to the DNS-specific preference, so this view model holds no copy of that text.
 */
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Settings;
using Sollenix.UI.Service;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using SolleNix.Sciter.Types;
using App.Resources;
using TinyMessenger;
using PropertyChanged;

namespace Sollenix.ViewModel.FilterEditor
{
    using LocalizedStrings = global::App.Resources;

    /// <summary>
    /// View model for filters editor
    /// </summary>
    public class DnsFilterEditorViewModel : FilterEditorViewModel
    {
        // services

        private readonly IClientUserPreferencesFilterSubscriptionService m_ClientUserPreferencesFilterSubscriptionService;


        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public DnsFilterEditorViewModel(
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
            IReloadableStorage<DnsSettings> dnsSettingsStorage)
            : base(
                clientFilterSubscriptionService,
                clientAnnoyancesConsentDialogService,
                clientFilterRuleService,
                selectedFilterId,
                FilterSubscriptionType.Dns,
                clientUserPreferencesFilterSubscriptionService,
                hub,
                annoyancesBlockingSettingsMappingService,
                clientSettingsService,
                toggleGroupMappingService,
                protectionSettingsStorage,
                dnsSettingsStorage)
        {
            // The same preferences service already goes to the base constructor, but it is stored
            // here as well because the search-text property below reads and writes through it.
            m_ClientUserPreferencesFilterSubscriptionService = clientUserPreferencesFilterSubscriptionService;
        }

        #endregion


        #region Public properties

        /// <inheritdoc />
        protected override string UpdateFilterSubscriptionFilterThrottleKey
        {
            // The key is looked up in the string table on every read rather than cached in a
            // field.
            get { return LocalizedStrings.StringTable.GetText843(); }
        }


        /// <inheritdoc />
        [DoNotNotify]
        protected override string FilterSubscriptionSearchTextSource
        {
            // DoNotNotify stops the PropertyChanged weaver from adding change notification to this
            // property, so reads and writes go straight to the DNS search text held by the
            // preferences service.
            get { return m_ClientUserPreferencesFilterSubscriptionService.DnsFilterSubscriptionSearchText; }
            // Assigning here updates the preference itself, since this view model has no backing
            // field for the text.
            set { m_ClientUserPreferencesFilterSubscriptionService.DnsFilterSubscriptionSearchText = value; }
        }

        #endregion
    }
}
