/*
 * Connects the UI's annoyance-blocking settings to the client filter subscription service. Saving
 * a setting reads the previous value, records user consents for consented filter groups, persists
 * the new value, and then enables or disables the installed additional annoyance filters according
 * to the change and the stored consents. A separate forced-consent path records consent for
 * filters the user has not yet agreed to, turns on every listed filter, and opens the filter
 * editor. The three services are resolved once in the constructor, while the set of consented
 * filter ids is read fresh from the subscription service on each call.
 */
using System.Collections.Generic;
using System.Linq;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using static Sollenix.UI.ClientServiceLocator;
using Sollenix.UI.Helpers;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.UI.Service;
using Sollenix.UI.SciterMapping;
using AnnoyancesFiltersConsentSettings = SolleNix.Sciter.Types.AnnoyancesFiltersConsentSettings;

namespace SolleNix.Sciter
{
    #region Using Directives

    #endregion

    public class AnnoyancesBlockingSettingsService : IAnnoyancesBlockingSettingsService
    {
        #region

        /// <summary>
        /// Reads and writes the persisted settings; the save path uses it both to capture the old
        /// value and to store the new one.
        /// </summary>
        private IMappingService<AnnoyancesBlockingSettings> m_AnnoyancesBlockingSettingsMappingService;
        private IClientFilterSubscriptionService m_ClientFilterSubscriptionService;
        private IClientUiWindowsService m_ClientUiWindowsService;

        public AnnoyancesBlockingSettingsService()
        {
            // Every method dereferences the resolved services without checks, so they must be
            // resolved before any call.
            this.ResolveServices();
        }

        #endregion

        #region IAnnoyancesBlockingSettingsService implementation

        public AnnoyancesBlockingSettings GetAnnoyancesBlockingSettings(EmptyValue obj)
        {
            // The save path calls this same GetValue to snapshot the old settings before it
            // overwrites them.
            return this.m_AnnoyancesBlockingSettingsMappingService.GetValue();
        }

        public OperationResult SetAnnoyancesBlockingSettings(AnnoyancesBlockingSettings obj)
        {
            return OperationHelper.Run(() => SetAnnoyancesBlockingSettingsInternal(obj));
        }

        public OperationResult SetForcedFiltersConsent(AnnoyancesFiltersConsentSettings obj)
        {
            // The forced-consent work runs inside OperationHelper.Run, and that call's
            // OperationResult is what the caller gets back.
            return OperationHelper.Run(() => SetForsedAnnoyancesFiltersConsent(obj));
        }

        #endregion

        #region Custom methods

        /// <summary>
        /// Accepting the annoyance filters policy and saving the settings
        /// </summary>
        /// <param name="annoyancesFiltersConsentSettings">Annoyance filters consent settings</param>
        private void SetForsedAnnoyancesFiltersConsent(AnnoyancesFiltersConsentSettings annoyancesFiltersConsentSettings)
        {
            // The list holds only filters without a stored agreed consent, so an empty list means
            // every listed filter is already consented.
            List<FilterUserConsent> filterConsents = CreateFiltersConsent(annoyancesFiltersConsentSettings);
            if (filterConsents.Count == 0)
            {
                Logger.Verbose(@"Annoyances filters policy is already consented");
                // Returning here skips the subscription update and the editor window, so a
                // repeated forced consent has no visible effect.
                return;
            }

            // The ids cover every listed filter, including already consented ones. For filters 10
            // and 11 where 10 is consented, only 11 gets a new consent, but both 10 and 11 are
            // enabled below.
            var filterIds = annoyancesFiltersConsentSettings.Filters.Filters.Select(filter => (int)filter.FilterId).ToList();
            // Consents are written before the subscription update, so the enabled filters already
            // carry a stored agreement.
            m_ClientFilterSubscriptionService.SetFilterUserConsents(filterConsents);
            // installIfMissing is true, so a listed filter that is not yet installed is installed
            // and enabled in one call.
            m_ClientFilterSubscriptionService.UpdateFilterSubscriptionState(filterIds, true, null, installIfMissing: true, FilterSubscriptionType.Standard);
            m_ClientUiWindowsService.ShowFilterEditor(FilterSubscriptionType.Standard);
        }

        /// <summary>
        /// Creates a list of FilterUserConsent objects for the specified annoyance filters.
        /// Skips filters that have already been consented to.
        /// </summary>
        /// <param name="annoyancesFiltersConsentSettings">Annoyance filters consent settings</param>
        /// <returns>List of FilterUserConsent objects for filters that need consent</returns>
        private List<FilterUserConsent> CreateFiltersConsent(AnnoyancesFiltersConsentSettings annoyancesFiltersConsentSettings)
        {
            // The set comes fresh from the service and is not updated while consents are built
            // here.
            HashSet<int> consentedFilterIds = GetConsentedFilterIds();
            var consents = new List<FilterUserConsent>();

            foreach (var filter in annoyancesFiltersConsentSettings.Filters.Filters)
            {
                int filterId = (int)filter.FilterId;

                // Skip filters that are already consented
                if (consentedFilterIds.Contains(filterId))
                {
                    // Already-agreed filters are skipped so their existing consent records are not
                    // written again.
                    Logger.Verbose(@"FilterID {0} is already consented. Ignoring consent setting", filterId);
                    continue;
                }

                var consent = CreateFilterConsent(filterId);
                consents.Add(consent);
            }

            return consents;
        }

        /// <summary>
        /// Marks consentSettings as enabled and consented only when at least one of its filter ids
        /// also appears in the second settings object's filter list. Otherwise it leaves both
        /// objects unchanged.
        /// </summary>
        private void UpdateConsentSettings(AnnoyancesFiltersConsentSettings consentSettings, AnnoyancesFiltersConsentSettings annoyancesFiltersConsentSettings)
        {
            var filter = consentSettings.Filters?.Filters?
                .FirstOrDefault(consentSetting => annoyancesFiltersConsentSettings
                    .Filters.Filters.Any(x => x.FilterId == consentSetting.FilterId));
                    
            if (filter == null)
            {
                // The log shows the first filter id of consentSettings, or an empty string when
                // its list is missing or empty.
                var firstFilter = consentSettings.Filters?.Filters?.FirstOrDefault()?.FilterId.ToString() ?? string.Empty;
                Logger.Trace(@"FilterID {0} is not exists in annoyances filters. Ignoring consent setting", firstFilter);
                return;
            }

            consentSettings.Enabled = true;
            consentSettings.Consented = true;
        }

        /// <summary>
        /// Sets annoyance filter consent settings and saves user consents
        /// </summary>
        /// <param name="annoyancesBlockingSettings">Settings for annoyance blocking</param>
        private void SetAnnoyancesFiltersConsent(AnnoyancesBlockingSettings annoyancesBlockingSettings)
        {
            // consents is filled through the callback below and collects every new consent from
            // all consented groups into a single SetFilterUserConsents call.
            var consents = new List<FilterUserConsent>();
            var consentedFilterIds = GetConsentedFilterIds();
            var filterIds = new List<int>();

            // For each consent-settings object handed to the callback, groups not marked Consented
            // add nothing. The others add a consent for each of their filters that lacks a stored
            // agreement.
            AnnoyancesFiltersConsentHelper.IterateOverAnnoyancesFiltersConsentSettings(annoyancesBlockingSettings,
                consentSettings =>
                {
                    filterIds.AddRange(GetConsentedAnnoyancesFilters(consentSettings, consentedFilterIds, consents));
                });

            // No new consent means nothing is written. The settings are still saved by the caller.
            if (consents.Count == 0)
            {
                Logger.Verbose(@"Annoyances filters policy is already consented");
                return;
            }

            // Only the consents are stored here. Enabling or disabling filters happens after the
            // save, in UpdateAdditionalAnnoyancesFilterState.
            m_ClientFilterSubscriptionService.SetFilterUserConsents(consents);

            // Currently, if a filter is disabled in the sciter UI settings, consent for it will still be stored.
            // Otherwise, if the user manually enables the filter later, the consent will have already been recorded.
        }

        /// <summary>
        /// Returns an empty list when the group is not consented. Otherwise it delegates to
        /// GetStoredFiltersMetadataResponse, which also appends to consents.
        /// </summary>
        private List<int> GetConsentedAnnoyancesFilters(
            AnnoyancesFiltersConsentSettings consentSettings,
            HashSet<int> consentedFilterIds,
            List<FilterUserConsent> consents)
        {
            var filterIds = new List<int>();
            if (!consentSettings.Consented)
            {
                return filterIds;
            }

            var firstFilter = consentSettings.Filters.Filters.FirstOrDefault();
            // The null-conditional access keeps logging working when the group lists no filters.
            Logger.Verbose(@"General annoyances consent is provided for filter {0}. Get status list.", firstFilter?.Name);

            filterIds = GetStoredFiltersMetadataResponse(consentSettings, consentedFilterIds, consents);

            return filterIds;
        }

        /// <summary>
        /// Creates consents for general annoyance filters.
        /// Skips filters that are already consented.
        /// </summary>
        /// <param name="consentSettings">Annoyance filters consent settings</param>
        /// <param name="consentedFilterIds">Set of already consented filter IDs</param>
        /// <param name="consents">List to store consents that need to be recorded (mutated)</param>
        /// <returns>List of filter IDs that had consents created</returns>
        private List<int> GetStoredFiltersMetadataResponse(
            AnnoyancesFiltersConsentSettings consentSettings,
            HashSet<int> consentedFilterIds,
            List<FilterUserConsent> consents)
        {
            var filterIds = new List<int>();

            // consentedFilterIds is not updated inside the loop, so a filter id listed twice
            // produces two consent entries.
            foreach (var filter in consentSettings.Filters.Filters)
            {
                int filterId = (int)filter.FilterId;

                // Skip filters that are already consented to
                if (consentedFilterIds.Contains(filterId))
                {
                    Logger.Verbose(@"FilterID {0} is already consented. Ignoring consent setting", filterId);
                    continue;
                }

                var consent = CreateFilterConsent(filterId);
                consents.Add(consent);
                // Only ids that received a new consent are returned; skipped ids are left out.
                filterIds.Add(filterId);
            }

            return filterIds;
        }

        /// <summary>
        /// Creates a FilterUserConsent for annoyance filters from GUI.
        /// All annoyance filters are treated as user-decided from GUI consent.
        /// </summary>
        /// <param name="filterId">ID of the filter to consent</param>
        /// <returns>FilterUserConsent object with FilterSubscriptionType set to Annoyances</returns>
        private static FilterUserConsent CreateFilterConsent(int filterId)
        {
            // IsUserAgreed is true, so GetConsentedFilterIds counts this filter once the consent
            // has been stored.
            return new FilterUserConsent
            {
                FilterId = filterId,
                IsUserAgreed = true,
                FilterSubscriptionType = FilterSubscriptionType.Standard
            };
        }

        /// <summary>
        /// Handles changes to additional annoyance filters state and installs newly enabled filters.
        /// </summary>
        /// <param name="currentSettings">Settings applied by the user</param>
        /// <param name="oldSettings">Previously saved settings</param>
        private void UpdateAdditionalAnnoyancesFilterState(AnnoyancesBlockingSettings currentSettings, AnnoyancesBlockingSettings oldSettings)
        {
            // The method acts only when the master switch changes or the other-annoyances group
            // becomes consented; other edits leave filter states alone.
            if (!ShouldUpdateAdditionalAnnoyancesFilterState(currentSettings, oldSettings))
            {
                return;
            }

            // Only installed filters are considered, so filters that were never installed are not
            // enabled here.
            var filterIds = GetAdditionalAnnoyancesFiltersId();

            if (!currentSettings.Enabled)
            {
                // Turning the master switch off disables every additional filter, whatever its
                // consent state.
                UpdateAdditionalAnnoyancesFiltersState(filterIds, enabled: false);
                return;
            }

            var consentedFilterIds = GetConsentedFilterIds();

            // Additional annoyance filters should be installed, only if consent has been obtained.
            var consentedAdditionalAnnoyancesFilterIds = filterIds.Where(consentedFilterIds.Contains).ToList();
            var nonConsentedAdditionalAnnoyancesFilter = filterIds.Where(filterId => !consentedFilterIds.Contains(filterId)).ToList();
            
            if (nonConsentedAdditionalAnnoyancesFilter.Count > 0)
            {
                Logger.Info("These AdditionalAnnoyances filter IDs will not be enabled because they haven't received consent yet: {0}.",
                    string.Join(", ", nonConsentedAdditionalAnnoyancesFilter));
            }

            // For additional filters 7 and 8 with consent stored only for 7, filter 7 is enabled
            // and filter 8 is disabled.
            UpdateAdditionalAnnoyancesFiltersState(consentedAdditionalAnnoyancesFilterIds, enabled: true);
            UpdateAdditionalAnnoyancesFiltersState(nonConsentedAdditionalAnnoyancesFilter, enabled: false);
        }

        /// <summary>
        /// Returns true when Enabled flips. Otherwise it returns true only when the feature is on
        /// and BlockOtherAnnoyances goes from not consented to enabled and consented. Both old and
        /// new objects must be non-null in that case.
        /// </summary>
        private static bool ShouldUpdateAdditionalAnnoyancesFilterState(AnnoyancesBlockingSettings currentSettings, AnnoyancesBlockingSettings oldSettings)
        {
            if (currentSettings.Enabled != oldSettings.Enabled)
            {
                return true;
            }

            var currentBlockOtherAnnoyances = currentSettings.BlockOtherAnnoyances;
            var oldBlockOtherAnnoyances = oldSettings.BlockOtherAnnoyances;

            return currentSettings.Enabled &&
                   currentBlockOtherAnnoyances != null &&
                   currentBlockOtherAnnoyances.Enabled &&
                   currentBlockOtherAnnoyances.Consented &&
                   oldBlockOtherAnnoyances != null &&
                   !oldBlockOtherAnnoyances.Consented;
        }

        /// <summary>
        /// Selects installed Standard subscriptions in group 4, minus the ids in
        /// DEFAULT_ANNOYANCES_FILTER_IDS.
        /// </summary>
        private List<int> GetAdditionalAnnoyancesFiltersId()
        {
            return m_ClientFilterSubscriptionService.GetInstalledFilterSubscriptionsFromService(new[] { FilterSubscriptionType.Standard })
                .Where(x => x.FilterSubscriptionGroup.GroupId == 4)
                .Where(x => !Constants.DEFAULT_ANNOYANCES_FILTER_IDS.Contains(x.FilterId))
                .Select(x => x.FilterId)
                .ToList();
        }

        /// <summary>
        /// Only consents with IsUserAgreed count, and repeated records for one filter collapse into
        /// a single id.
        /// </summary>
        private HashSet<int> GetConsentedFilterIds()
        {
            var consentedFilters = m_ClientFilterSubscriptionService.GetFilterUserConsents()
                .Where(c => c.IsUserAgreed);
            return new HashSet<int>(consentedFilters.Select(c => c.FilterId));
        }

        private void UpdateAdditionalAnnoyancesFiltersState(List<int> filterIds, bool enabled)
        {
            // An empty list returns early, so the service is never called with no ids.
            if (filterIds.Count == 0)
            {
                return;
            }

            m_ClientFilterSubscriptionService.UpdateFilterSubscriptionState(
                filterIds,
                enabled,
                null,
                installIfMissing: true,
                type: FilterSubscriptionType.Standard);
        }

        private void SetAnnoyancesBlockingSettingsInternal(AnnoyancesBlockingSettings annoyancesBlockingSettings)
        {
            // The old value must be read before SaveValue, because the state update compares it
            // with the new settings.
            var oldSettings = m_AnnoyancesBlockingSettingsMappingService.GetValue();

            // Work on consent settings before saving in DB
            SetAnnoyancesFiltersConsent(annoyancesBlockingSettings);

            m_AnnoyancesBlockingSettingsMappingService.SaveValue(annoyancesBlockingSettings);

            // Runs after the save, so its filter changes follow settings that are already
            // persisted.
            UpdateAdditionalAnnoyancesFilterState(annoyancesBlockingSettings, oldSettings);
        }

        #region Resolve dependencies

        /// <summary>
        /// Called once from the constructor; the instance never re-resolves its services.
        /// </summary>
        private void ResolveServices()
        {
            this.m_AnnoyancesBlockingSettingsMappingService = IoC.Resolve<IMappingService<AnnoyancesBlockingSettings>>();
            this.m_ClientFilterSubscriptionService = IoC.Resolve<IClientFilterSubscriptionService>();
            this.m_ClientUiWindowsService = IoC.Resolve<IClientUiWindowsService>();
        }

        #endregion

        #endregion
    }
}
