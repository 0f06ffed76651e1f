using System;
using System.Collections.Generic;
using System.ComponentModel;
using SolleNix.Utils.Collections;
using Sollenix.Commons.Model;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.UI.Model;
using SolleNix.Utils.Collections;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Annotations;
using Sollenix.Global.Model;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Service.Models.Model.Update;
using Sollenix.UI.SciterMapping.Consumers;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using FilterSubscriptionRules = Sollenix.Commons.Model.AdBlocker.FilterSubscriptionRules;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Installs, updates and tracks consent for filter subscriptions, exposing the installed ones
    /// for binding.
    /// </summary>
    public interface IClientFilterSubscriptionService : IReloadable, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Gets last update filter time from report log. And takes into account service restart
        /// </summary>
        DateTime LastFilterUpdateTime { get; }

        /// <summary>
        /// Reloads UserConsent flags from the file
        /// </summary>
        void ReloadMetaData();

        /// <summary>
        /// Reloads UserConsent only
        /// </summary>
        void ReloadUserConsent();

        /// <summary>
        /// Gets filter subscriptions from the service
        /// </summary>
        List<FilterSubscriptionUI> GetInstalledFilterSubscriptionsFromService(params FilterSubscriptionType[] filterSubscriptionTypes);

        /// <summary>
        /// Gets enabled filters by their ids
        /// </summary>
        List<FilterSubscriptionUI> GetEnabledFiltersById(List<int> filtersIds);

        /// <summary>
        /// Applies one consent decision, granted or refused, to all filters given.
        /// </summary>
        void ApplyConsent(List<FilterSubscriptionUI> filters, bool isConsentGranted);

        /// <summary>
        /// Whether this filter needs user consent before it is enabled.
        /// </summary>
        bool NeedConsent(FilterSubscriptionUI filter);

        /// <summary>
        /// Whether consent is already given for this filter installation.
        /// </summary>
        bool CheckConsent(FilterInstallationInfoUI filterInstallation);

        /// <summary>
        /// Currently installed filter subscriptions
        /// </summary>
        RangeObservableCollection<FilterSubscriptionUI> InstalledFilterSubscriptions { get; }

        /// <summary>
        /// Gets all filter subscriptions
        /// </summary>
        List<FilterSubscriptionUI> GetAllFilterSubscriptions();

        /// <summary>
        /// Gets annoyances filters
        /// </summary>
        List<AnnoyancesFilter> GetAnnoyancesFiltersById(List<int> filtersIds);

        /// <summary>
        /// Gets filter user consents
        /// </summary>
        List<FilterUserConsent> GetFilterUserConsents();

        /// <summary>
        /// Replaces the stored user consents with the given list.
        /// </summary>
        void SetFilterUserConsents(List<FilterUserConsent> filterUserConsents);

        /// <summary>
        /// Installs filter subscription
        /// </summary>
        void InstallFilterSubscription(int filterId, FilterSubscriptionType type, bool isUserConsentNecessary);

        /// <summary>
        /// Installs filter subscriptions (if user consent necessary)
        /// </summary>
        void InstallFilterSubscriptions(List<int> filterIds, FilterSubscriptionType type, bool isUserConsentNecessary);

        /// <summary>
        /// Requests meta information about subscription located on this path
        /// </summary>
        FilterSubscriptionMetaSet GetSubscriptionMetaSet(string installPath);

        /// <summary>
        /// Installs custom filter
        /// </summary>
        void InstallCustomFilter(FilterSubscriptionMetaSet subscriptionMetaSet, FilterSubscriptionType type);

        /// <summary>
        /// Installs user custom filter
        /// </summary>
        void InstallCustomUserFilter(string filterName, string filterDescription, FilterSubscriptionType type);

        /// <summary>
        /// Removes filter subscription
        /// </summary>
        void RemoveFilterSubscription(FilterSubscriptionUI filterSubscription, FilterSubscriptionType type);

        /// <summary>
        /// Updates changes in state that are in the filter subscription
        /// </summary>
        /// <param name="installIfMissing">Installs subscription if it is missing</param>
        /// <param name="reload">Reload filters after changes in storage</param>
        void UpdateFilterSubscriptionState(FilterSubscriptionUI filterSubscription, bool installIfMissing = false, bool reload = true);

        /// <summary>
        /// Stores only the trusted state of the subscription.
        /// </summary>
        void UpdateFilterSubscriptionTrustedState(FilterSubscriptionUI filterSubscription);

        /// <summary>
        /// Updates filter subscription state with new states
        /// </summary>
        /// <param name="installIfMissing">Installs subscription if it is missing</param>
        /// <param name="reload">Reload filters after changes in storage</param>
        void UpdateFilterSubscriptionState(int filterId, bool enabled, bool? trusted, bool installIfMissing, FilterSubscriptionType type, bool reload = true);

        /// <summary>
        /// Updates filter subscriptions states with new state
        /// </summary>
        /// <param name="installIfMissing">Installs subscription if it is missing</param>
        /// <param name="reload">Reload filters after changes in storage</param>
        void UpdateFilterSubscriptionState(List<int> filtersIds, bool enabled, bool? trusted, bool installIfMissing,
            FilterSubscriptionType type, bool reload = true);

        /// <summary>
        /// Updates filter subscriptions. Whether subscription update + rules update or user rules update.
        /// </summary>
        List<UpdateResult<FilterSubscriptionUI>> CheckForUpdates();

        /// <summary>
        /// Specifies whether update process run or not.
        /// </summary>
        bool IsUpdateInProcess { get; }

        /// <summary>
        /// Applies filter statuses from SetupWizard
        /// </summary>
        /// <param name="adfilterStatuses">Dictionary: filterId/status</param>
        /// <param name="dnsFiltersStatuses">Dictionary: filterId/status</param>
        void ApplyFilterStatusesFromWizard(
            Dictionary<int, bool?> adfilterStatuses,
            Dictionary<int, bool?> dnsFiltersStatuses);

        /// <summary>
        /// Gets FilterSubscriptionRules with all conversions
        /// </summary>
        FilterSubscriptionRules GetFilterSubscriptionRules(int filterId, FilterSubscriptionType filterType);
        /// <summary>
        /// Delegate type is declared on the implementation class, so this interface depends on it.
        /// </summary>
        event Impl.ClientFilterSubscriptionService.UserRulesUpdatedEvent UserRulesUpdated;

        event Impl.ClientFilterSubscriptionService.FilterSubscriptionStateUpdatedEvent FilterSubscriptionStateUpdated;

        /// <summary>
        /// Raised when LastFilterUpdateTime changes.
        /// </summary>
        event EventHandler LastFilterUpdateTimeUpdated;

        void InstallKeyboardLayoutFilters();
    }
}
