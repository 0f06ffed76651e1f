/*
 * Manages standard filter subscriptions on top of FilterSubscriptionServiceBase, adding a consent
 * check for filters in group 4 and keeping the user filter in sync with rule changes coming from
 * the browser API. Enabling a group 4 filter that lacks a recorded user agreement is skipped when
 * the caller asks for consent. Browser API rule changes remove old rules by their position in the
 * stored user filter, add new ones, then notify both the in-process hub and clients.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Ipc.Events;
using Sollenix.Network.Messages;
using Sollenix.Service.Database;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.Filtering;
using Sollenix.Service.License;
using Sollenix.Service.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Client;
using SolleNix.Utils.Ipc.Events;
using TinyMessenger;
namespace Sollenix.Service.AdBlocker
{
    public class StandardFilterSubscriptionService : FilterSubscriptionServiceBase, IStandardFilterSubscriptionService
    {
        private readonly IPreferencesService m_PreferencesService;
        private readonly TinyMessageSubscriptionToken m_BrowserApiRulesChangedToken;
        /// <summary>
        /// Tells the base class which subscription type this service handles.
        /// </summary>
        protected override FilterSubscriptionType SubscriptionType => FilterSubscriptionType.Standard;

        public StandardFilterSubscriptionService(ITinyMessengerHub hub, IPreferencesService preferencesService,
            IFilterManagerStateService filterManagerStateService, IFilterManagerService filterManagerService,
            ILocalFilterTrackingHelper localFilterTrackingHelper,
            ICommunicationService communicationService,
            IFilterSubscriptionParser filterSubscriptionParser, ILicenseService licenseService,
            IFilterSubscriptionStateService filterSubscriptionStateService, IGeneralSettingsService generalSettingsService)
            : base(hub, filterManagerStateService, filterManagerService, localFilterTrackingHelper, communicationService, filterSubscriptionParser,
                licenseService, filterSubscriptionStateService, generalSettingsService)
        {
            m_PreferencesService = preferencesService;

            // The subscription is kept as a token so Dispose can release it.
            m_BrowserApiRulesChangedToken = hub.Subscribe<BrowserApiFilterRuleChangedMessage>(OnBrowserApiRulesChanged);
        }

        /// <summary>
        /// Returns the ids that may change state; a filter is dropped only when the caller requires
        /// consent and the filter itself needs it.
        /// </summary>
        protected override List<int> SelectFiltersToUpdateState(IEnumerable<FilterSubscription> filterSubscriptionsToUpdate, 
            bool state, 
            bool isUserConsentNecessary)
        {
            var filterIds = new List<int>();
            foreach (var filterSubscription in filterSubscriptionsToUpdate)
            {
                var filterId = filterSubscription.FilterId;

                // Disabling never needs consent, since IsUserConsentNecessaryForFilter returns
                // false whenever state is false.
                if (IsUserConsentNecessaryForFilter(filterSubscription, state) 
                    && isUserConsentNecessary)
                {
                    Logger.Verbose("StandardFilterSubscriptionService.SelectFiltersToUpdateState user consent is necessary for filter {0}", filterId);
                    continue;
                }

                filterIds.Add(filterId);
            }

            return filterIds;
        }

        private bool IsUserConsentNecessaryForFilter(FilterSubscription filterSubscription, bool state)
        {
            if (!state)
            {
                Logger.Trace("StandardFilterSubscriptionService.IsUserConsentNecessaryForFilter state is disabled");
                return false;
            }

            if (filterSubscription.GroupId != 4 // the group whose filters the UI asks consent for (ClientFilterSubscriptionService)
                || filterSubscription.IsCustom)
            {
                Logger.Trace("StandardFilterSubscriptionService.IsUserConsentNecessaryForFilter user consent is not necessary for filter {0}", filterSubscription.FilterId);
                return false;
            }

            // Consent is needed when there is no stored consent record or the record says the user
            // did not agree.
            var filterUserConsent = m_PreferencesService.GetFilterUserConsent(filterSubscription.FilterId);
            return filterUserConsent == null || !filterUserConsent.IsUserAgreed;
        }

        private void OnBrowserApiRulesChanged(BrowserApiFilterRuleChangedMessage message)
        {
            Logger.Verbose("StandardFilterSubscriptionService.OnBrowserApiRulesChanged raised. NewRuleText = {0}, OldRuleText = {1}", StringUtils.Join(", ", message.NewRuleTexts),
                StringUtils.Join(", ", message.OldRuleTexts));

            // Collects whether either the removal or the addition changed the user filter, so
            // clients are notified only on a real change.
            bool isUserFilterUpdated = false;
            if (message.OldRuleTexts != null)
            {
                // Old rule texts not found in the stored user filter produce no index, so an empty
                // result skips the removal call.
                var indexesOfRemovedRules = GetIndexesOfRemovedRules(message.OldRuleTexts);
                if(indexesOfRemovedRules.Count > 0)
                {
                    // Removal runs before addition, so a rule that appears in both old and new
                    // lists ends up added rather than removed.
                    isUserFilterUpdated |= RemoveUserFilterRules(indexesOfRemovedRules, RustConstants.UserFilterId, true);
                }
            }

            if (message.NewRuleTexts != null)
            {
                isUserFilterUpdated |=
                    AddUserFilterRules(message.NewRuleTexts, RustConstants.UserFilterId, true);
            }

            // The runtime configuration message is published even when the user filter did not
            // change.
            m_Hub.PublishAsync(new FilteringConfigurationRuntimeChangedMessage());

            if (!isUserFilterUpdated)
            {
                Logger.Verbose("StandardFilterSubscriptionService.OnBrowserApiRulesChanged user filter was not updated");
                return;
            }

            // Only the first new and first old rule texts are forwarded, even when the incoming
            // message carries several.
            var serviceBrowserApiFilterRuleChangedMessage = new ServiceBrowserApiFilterRuleChangedMessage
            {
                NewRuleText = message.NewRuleTexts?.FirstOrDefault(),
                OldRuleText = message.OldRuleTexts?.FirstOrDefault(),
                FilteringStatusChangedDomain = message.FilteringStatusChangedDomain,
                UrlForRemovingRules = message.UrlForRemovingRules
            };

            m_CommunicationService.Publish(serviceBrowserApiFilterRuleChangedMessage);
        }

        private List<long> GetIndexesOfRemovedRules(List<string> oldRuleTexts)
        {
            var ruleIndexes = new List<long>();

            // A null rules object means there is nothing to look up, and an empty list is
            // returned.
            var userFilterRules = m_FilterSubscriptionStateService.GetFilterSubscriptionRules(RustConstants.UserFilterId, FilterSubscriptionType.Standard);
            if (userFilterRules == null)
            {
                Logger.Info("StandardFilterSubscriptionService.GetSubscriptionRulesIndexes empty query, rules = {0}", string.Join(", ", oldRuleTexts));
                return ruleIndexes;
            }

            foreach (var key in oldRuleTexts)
            {
                // IndexOf returns the first match, so the same text listed twice yields the same
                // index twice.
                var index = userFilterRules.Rules.IndexOf(key);
                if (index < 0)
                {
                    continue;
                }

                ruleIndexes.Add(index);
            }

            return ruleIndexes;
        }

        #region IDisposable Support

        public override void Dispose()
        {
            // Disposes this class's own subscription before the base class releases its resources.
            m_BrowserApiRulesChangedToken?.Dispose();

            base.Dispose();
        }


        #endregion
    }
}
