/*
 * Presents the user filter's rules, ad-blocking or DNS, to the Sciter UI as paged, searchable view
 * state, and forwards add, edit, delete, bulk save, import, export and clear operations to the
 * filter rule service or the API client. After each change it rebuilds the view state from a fresh
 * fetch of the rules. The UI identifies rules by ids that this class assigns. Two dictionaries map
 * those ids to each rule's position in the FLM list; single adds and deletes shift them in place,
 * while bulk operations clear them so they are rebuilt. Public methods that change rules return a
 * clone of the rebuilt state and then publish ClientSciterUseFilterUpdatedMessage on the hub.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using TinyMessenger;
using SolleNix.Utils.Base.Utils;
using Sollenix.UI.Properties;

namespace Sollenix.UI.Service.Impl
{
    public class ClientUserRuleService : IClientUserRuleService
    {
        #region Private fields

        /// <summary>
        /// Guards reads and writes of m_UserRulesViewState through the UserRulesViewState property;
        /// the id maps and m_FirstLoad are used without this lock.
        /// </summary>
        private readonly object m_SyncRoot = new object();

        private readonly IUiApplicationApiClient m_ApiClient;
        private readonly IClientFilterRuleService m_ClientFilterRuleService;
        private readonly IClientFilterSubscriptionService m_ClientFilterSubscriptionService;
        private readonly ITinyMessengerHub m_Hub;

        /// <summary>
        /// The most recently built page of rules, replaced as a whole on each rebuild; public
        /// methods hand out Clone() copies of it.
        /// </summary>
        private UserRulesViewState m_UserRulesViewState;

        // Mappings from SciterUI user rules types to corresponding FilterListManager types
        private readonly Dictionary<UserRulesType, FilterSubscriptionType> m_RuleTypeToSubscriptionTypeMapping = new Dictionary<UserRulesType, FilterSubscriptionType>
        {
            { UserRulesType.Adblocking, FilterSubscriptionType.Standard },
            { UserRulesType.Dns, FilterSubscriptionType.Dns }
        };

        /// <summary>
        /// Reverse of the mapping above, used by the hub callback; a filter type other than
        /// Standard or Dns throws KeyNotFoundException on lookup.
        /// </summary>
        private readonly Dictionary<FilterSubscriptionType, UserRulesType> m_SubscriptionTypeToRuleTypeMapping = new Dictionary<FilterSubscriptionType, UserRulesType>
        {
            { FilterSubscriptionType.Standard, UserRulesType.Adblocking },
            { FilterSubscriptionType.Dns, UserRulesType.Dns }
        };

        // This flag is used to reevaluate the FLM before showing the first page.
        private bool m_FirstLoad = true;

        // Map from the Sciter rule ID to the corresponding FLM rule index, and vice versa.
        private readonly Dictionary<long, int> m_SciterRuleIdToFlmIndex = new Dictionary<long, int>();
        /// <summary>
        /// The two maps must stay exact inverses, and the keys here must be exactly 0..Count-1,
        /// because GetUserRulesCollection looks up each rule's id by its list position.
        /// </summary>
        private readonly Dictionary<int, long> m_FlmIndexToSciterRuleId = new Dictionary<int, long>();
        /// <summary>
        /// Message handed to Logger.LogMethodNameWrapper for failures inside wrapped calls.
        /// </summary>
        private static readonly string MESSAGE_ON_EXCEPTION = Resources.User_rules_saving_exception;
        /// <summary>
        /// Page size: for example, 250 matching rules make Ceiling(2.5) = 3 pages, and the last
        /// page holds 50.
        /// </summary>
        private const int RULES_PER_PAGE = 100;

        #endregion

        #region Contructors

        /// <summary>
        /// Subscribing in the constructor means callbacks can arrive as soon as the instance
        /// exists.
        /// </summary>
        public ClientUserRuleService(IUiApplicationApiClient apiClient, IClientFilterRuleService clientFilterRuleService, IClientFilterSubscriptionService clientFilterSubscriptionService, ITinyMessengerHub hub)
        {
            m_ApiClient = apiClient;
            m_ClientFilterRuleService = clientFilterRuleService;
            m_ClientFilterSubscriptionService = clientFilterSubscriptionService;
            m_Hub = hub;

            m_Hub.Subscribe<ClientSciterUseFilterCallbackMessage>(OnFilterCallbackMessage);
        }

        /// <summary>
        /// Rebuilds page 0 with no search query for the rule type behind the message's filter type,
        /// then asks the UI to refresh that type.
        /// </summary>
        private void OnFilterCallbackMessage(ClientSciterUseFilterCallbackMessage obj)
        {
            var userRuleType = m_SubscriptionTypeToRuleTypeMapping[obj.FilterType];
            UpdateUserRulesViewState(userRuleType, 0, string.Empty);


            m_Hub.Publish(new ClientSciterUserRulesUpdateRequestMessage() { FilterType = obj.FilterType
            });
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the user rules view state.
        /// </summary>
        /// <value>
        /// The user rules view state.
        /// </value>
        public UserRulesViewState UserRulesViewState
        {
            // Takes the lock so a reader never sees the field while it is being replaced.
            get
            {
                lock (m_SyncRoot)
                {
                    return m_UserRulesViewState;
                }
            }
            // Only this class replaces the state, through UpdateUserRulesViewState.
            private set
            {
                lock (m_SyncRoot)
                {
                    m_UserRulesViewState = value;
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Called to add or update user rule
        /// </summary>
        public UserRulesViewState AddOrEditUserRule(AddOrEditUserRuleRequest request)
        {
            Logger.InfoBeforeCall();

            // Converts the UI rule type before any work is done; an unmapped type throws here.
            var type = m_RuleTypeToSubscriptionTypeMapping[request.UserRulesType];
            var viewState = WrapCallWithLog(() => AddOrEditUserRuleInternal(request, type));

            // Published after the wrapped call returns, so listeners learn the user filter of this
            // type changed.
            m_Hub.PublishAsync(new ClientSciterUseFilterUpdatedMessage() { FilterType = type});

            Logger.InfoAfterCall();
            return viewState;
        }

        /// <summary>
        /// Treats the request as an edit only if its Id is present among the rules of the page
        /// currently held in the view state; otherwise the rule text is added as a new rule.
        /// </summary>
        private UserRulesViewState AddOrEditUserRuleInternal(AddOrEditUserRuleRequest request, FilterSubscriptionType type)
        {
            var rules = new List<string> { request.Rule.Rule };

            var rule = UserRulesViewState.UserRules.FirstOrDefault(r => r.Id == request.Rule.Id);

            if (rule == null)
            {
                Logger.Verbose("Add new user rule");

                // UpdateRuleIdMapsOnAdd assumes the new rule takes FLM index 0 and every existing
                // rule moves one place down.
                m_ClientFilterRuleService.AddUserFilterRules(rules, RustConstants.UserFilterId, type);
                UpdateRuleIdMapsOnAdd();
                // After an add the view goes back to page 0, keeping the request's search filter.
                UpdateUserRulesViewState(request.UserRulesType, 0, request.SearchQuery ?? string.Empty);

                return UserRulesViewState.Clone();
            }

            // The id is known to be in the view state here, but it must also be present in
            // m_SciterRuleIdToFlmIndex.
            UpdateUserRuleIfNeeded(request, type, rule);

            UpdateUserRulesViewState(request.UserRulesType, 0, request.SearchQuery ?? string.Empty);

            return UserRulesViewState.Clone();
        }

        /// <summary>
        /// Shifts every mapped rule up by one index, walking from the highest index down so each
        /// entry is copied before it is overwritten. Example: {0→5, 1→7} becomes {1→5, 2→7}, and
        /// the new rule gets id max(5,7)+1 = 8 at index 0. With empty maps the loop does not run
        /// and the new id is 0.
        /// </summary>
        private void UpdateRuleIdMapsOnAdd()
        {
            //increment with 1 all key of the map
            for (var index = m_FlmIndexToSciterRuleId.Count; index >= 1; index--)
            {
                var id = m_FlmIndexToSciterRuleId[index - 1];

                m_FlmIndexToSciterRuleId[index] = id;
                m_SciterRuleIdToFlmIndex[id] = index;
            }
            // Using one more than the largest existing id keeps the new id from colliding with any
            // existing one.
            var maxKey = m_SciterRuleIdToFlmIndex.Any() ? m_SciterRuleIdToFlmIndex.Keys.Max() + 1 : 0; ;
            m_FlmIndexToSciterRuleId[0] = maxKey;
            m_SciterRuleIdToFlmIndex[maxKey] = 0;
        }

        /// <summary>
        /// Sends the text update only when the text changed, but always sends the enabled or
        /// disabled state, so every edit issues at least one call.
        /// </summary>
        private void UpdateUserRuleIfNeeded(AddOrEditUserRuleRequest request, FilterSubscriptionType type, UserRule existingRule)
        {
            var oldRuleText = existingRule.Rule;
            var newRuleText = request.Rule.Rule;
            // Throws KeyNotFoundException if the UI id has no FLM index.
            var flmIndex = m_SciterRuleIdToFlmIndex[request.Rule.Id];

            if (oldRuleText != newRuleText)
            {
                m_ClientFilterRuleService.UpdateUserFilterRuleText(flmIndex, newRuleText, RustConstants.UserFilterId, type);
            }

            if (request.Rule.Enabled)
            {
                var enableIndexes = new List<long> { flmIndex };
                m_ClientFilterRuleService.EnableFilterRules(RustConstants.UserFilterId, enableIndexes, type);
            }
            else
            {
                var disableIndexes = new List<long> { flmIndex };
                m_ClientFilterRuleService.DisableFilterRules(RustConstants.UserFilterId, disableIndexes, type);
            }
        }

        /// <summary>
        /// Fetches the user filter's rules for the type and rebuilds the id maps when they look
        /// stale. It then returns one UI rule per fetched rule, in FLM order.
        /// </summary>
        private List<FilterSubscriptionRuleUI> GetUserRulesCollection(UserRulesType rulesType)
        {
            var type = m_RuleTypeToSubscriptionTypeMapping[rulesType];
            var notConvertedRules = m_ApiClient.GetFilterSubscriptionRules(RustConstants.UserFilterId, type);
            
            // Only a missing map or a change in rule count triggers a rebuild; if the count is
            // unchanged, the old ids stay attached to whatever rules now occupy those positions.
            if (!IsSciterRuleMapUpToDate(notConvertedRules))
            {
                CreateRuleIdsMap(notConvertedRules);
            }

            var rules = new List<FilterSubscriptionRuleUI>();

            for (int i = 0; i < notConvertedRules.Rules.Count; i++)
            {
                var ruleText = notConvertedRules.Rules[i];
                // Enabled state is decided by matching text against DisabledRules, so if one copy
                // of a duplicated rule is disabled, every copy shows as disabled.
                var isRuleEnabled = !notConvertedRules.DisabledRules.Contains(ruleText);
                // Relies on the map covering every index below Rules.Count, which holds after
                // CreateRuleIdsMap or a matching count.
                var ruleId = m_FlmIndexToSciterRuleId[i];

                var rule = new FilterSubscriptionRuleUI
                {
                    FilterId = RustConstants.UserFilterId,
                    RuleText = ruleText,
                    IsEnabled = isRuleEnabled,
                    RuleId = ruleId
                };

                rules.Add(rule);
            }
            return rules;
        }

        private bool IsSciterRuleMapUpToDate(FilterSubscriptionRules notConvertedRules)
        {
            // An empty map always counts as stale, so an empty rule list rebuilds on every call,
            // which is harmless.
            return m_FlmIndexToSciterRuleId.Any() && m_FlmIndexToSciterRuleId.Count == notConvertedRules.Rules.Count;
        }

        /// <summary>
        /// Assigns ids equal to positions, so after a rebuild the rule at index i has id i.
        /// </summary>
        private void CreateRuleIdsMap(FilterSubscriptionRules notConvertedRules)
        {
            m_FlmIndexToSciterRuleId.Clear();
            m_SciterRuleIdToFlmIndex.Clear();

            for (var i = 0; i < notConvertedRules.Rules.Count; i++)
            {
                m_FlmIndexToSciterRuleId[i] = i;
                m_SciterRuleIdToFlmIndex[i] = i;
            }
        }

        /// <summary>
        /// Updates user rules view state.
        /// </summary>
        private void UpdateUserRulesViewState(UserRulesType rulesType, uint page, string searchQuery)
        {
            // Reloads the filter subscription service only before the first page is built.
            ReloadFilterSubscriptionServiceIfNeeded();

            var filteredRules = GetUserRulesCollection(rulesType);
            var userRules = FilterAndOrderUserRules(filteredRules, searchQuery);
            // Zero matching rules give 0 pages; 101 give 2.
            var totalPageCount = (uint) (Math.Ceiling(userRules.Count / (double) RULES_PER_PAGE));
            // Clamps the requested page so a page removed by a delete or a narrower search falls
            // back to the last page.
            var currentPage = ValidatePageNumber(page, totalPageCount);
            var pagedRules = GetPagedRules(userRules, currentPage);

            UserRulesViewState = CreateUserRulesViewState(pagedRules, currentPage, totalPageCount);
        }

        private void ReloadFilterSubscriptionServiceIfNeeded()
        {
            if (!m_FirstLoad)
            {
                Logger.Verbose("Skip FLM reload.");
                return;
            }

            // The flag is cleared before Reload runs, so a Reload that throws is not retried.
            m_FirstLoad = false;
            m_ClientFilterSubscriptionService.Reload();
        }

        /// <summary>
        /// Keeps rules whose text contains the query, ignoring case with ordinal comparison. The
        /// input order is kept, and an empty query returns every rule.
        /// </summary>
        private static List<FilterSubscriptionRuleUI> FilterAndOrderUserRules(List<FilterSubscriptionRuleUI> allRules, string searchQuery)
        {
            var linqQuery = (IEnumerable<FilterSubscriptionRuleUI>) allRules;
            if (!string.IsNullOrEmpty(searchQuery))
            {
                linqQuery = linqQuery.Where(rule => rule.RuleText != null && rule.RuleText.IndexOf(searchQuery, StringComparison.OrdinalIgnoreCase) >= 0);
            }
            return linqQuery.ToList();
        }

        /// <summary>
        /// With no pages the page is 0; otherwise a page past the end becomes the last page, for
        /// example page 5 with 3 pages becomes 2.
        /// </summary>
        private static uint ValidatePageNumber(uint page, uint totalPageCount)
        {
            if (totalPageCount == 0)
            {
                return 0;
            }

            return page >= totalPageCount ? totalPageCount - 1 : page;
        }

        /// <summary>
        /// Page 1 of 150 rules gives from = 100 and count = 50. from can only reach the list size
        /// when the list is empty, which is logged and returns an empty page.
        /// </summary>
        private static List<FilterSubscriptionRuleUI> GetPagedRules(List<FilterSubscriptionRuleUI> filteredRules, uint page)
        {
            var from = (int)page * RULES_PER_PAGE;

            if (from >= filteredRules.Count)
            {
                Logger.Warn("User rules page number is not valid");
                return new List<FilterSubscriptionRuleUI>();
            }

            var count = Math.Min(RULES_PER_PAGE, filteredRules.Count - from);
            return filteredRules.GetRange(from, count);
        }

        /// <summary>
        /// Null rule text becomes an empty string so the UI always receives a string.
        /// </summary>
        private static UserRulesViewState CreateUserRulesViewState(List<FilterSubscriptionRuleUI> pagedRules, uint currentPage, uint totalPageCount)
        {
            var state = new UserRulesViewState
            {
                CurrentPage = (int)currentPage,
                TotalPageCount = (int)totalPageCount
            };
            
            foreach (var userRule in pagedRules)
            {
                state.UserRules.Add(new UserRule {
                    Enabled = userRule.IsEnabled,
                    Rule = userRule.RuleText ?? string.Empty,
                    Id = userRule.RuleId
                });
            }

            return state;
        }   

        /// <summary>
        /// Called to delete user rule
        /// </summary>
        public UserRulesViewState DeleteUserRule(UserRuleOperationRequest request)
        {
            Logger.InfoBeforeCall();
            // An unmapped type returns the current state itself, not a clone, and publishes
            // nothing.
            if (!m_RuleTypeToSubscriptionTypeMapping.TryGetValue(request.UserRulesType, out var type))
            {
                Logger.Warn("We don't have rules of type {0}", request.UserRulesType);
                return UserRulesViewState;
            }

            var viewState = WrapCallWithLog(() =>
            {
                // Looks the id up only among the rules of the current page.
                var currentRule = UserRulesViewState.UserRules.FirstOrDefault(a => a.Id == request.RuleId);
                if (currentRule == null)
                {
                    Logger.Error("Search rule with id {0}", request.RuleId);
                    return UserRulesViewState;
                }

                // Refetching can rebuild the id maps if the rule count changed since the page was
                // built.
                var filteredRules = GetUserRulesCollection(request.UserRulesType);
                // Matches by text, so with duplicate rule texts the first occurrence in FLM order
                // is the one deleted.
                var rule = filteredRules.FirstOrDefault(a => a.RuleText == currentRule.Rule);

                if (rule == null)
                {
                    Logger.Error("Search filtered rule with id {0}", request.RuleId);
                    return UserRulesViewState;
                }

                var ruleId = rule.RuleId;

                if(!m_SciterRuleIdToFlmIndex.TryGetValue(ruleId, out var flmIndex))
                {
                    Logger.Error("User rule with Sciter user rule Id '{0}' is not associated with the Flm filter rule's index", ruleId);
                    return UserRulesViewState;
                }

                // One FLM index goes to the API client as a single-element list.
                var indexes = new List<long> { flmIndex };

                m_ApiClient.RemoveUserFilterRules(indexes, RustConstants.UserFilterId, type);

                // Captured before the rebuild so the view stays on the same page, clamped if that
                // page no longer exists.
                var page = UserRulesViewState.CurrentPage;
                var searchQueryText = request.SearchQuery ?? string.Empty;

                // The maps must be shifted before the rebuild, because the rebuild looks up ids by
                // the new positions.
                UpdateRuleIdMapsOnDelete(ruleId);
                UpdateUserRulesViewState(request.UserRulesType, (uint)page, searchQueryText);

                return UserRulesViewState.Clone();
            });

            m_Hub.PublishAsync(new ClientSciterUseFilterUpdatedMessage() { FilterType = type});

            Logger.InfoAfterCall();
            return viewState;
        }

        /// <summary>
        /// Moves every rule after the deleted one up one index, then drops the last index and the
        /// deleted id. Example: {0→8, 1→5, 2→7} with id 5 deleted gives {0→8, 1→7}, and id 7 now
        /// maps to 1.
        /// </summary>
        private void UpdateRuleIdMapsOnDelete(long deletedSciterRuleId)
        {
            //decrement with 1 all key of the map greater than deleted flmIndex
            for (var flmIndex = m_SciterRuleIdToFlmIndex[deletedSciterRuleId]; flmIndex < m_FlmIndexToSciterRuleId.Count - 1; flmIndex++)
            {
                var sciterRuleId = m_FlmIndexToSciterRuleId[flmIndex + 1];
                m_FlmIndexToSciterRuleId[flmIndex] = sciterRuleId;
                m_SciterRuleIdToFlmIndex[sciterRuleId] = flmIndex;
            }
            // After the shift the last index is a duplicate of the one before it, so it is
            // removed.
            m_FlmIndexToSciterRuleId.Remove(m_FlmIndexToSciterRuleId.Count - 1);
            m_SciterRuleIdToFlmIndex.Remove(deletedSciterRuleId);
        }

        /// <summary>
        /// Returns user rules view state
        /// </summary>
        public UserRulesViewState GetUserRulesViewState(GetUserRulesViewStateRequest request)
        {
            Logger.InfoBeforeCall();
            var viewState = WrapCallWithLog(() =>
            {
                // Clearing forces GetUserRulesCollection to assign fresh position-based ids for
                // the page being requested.
                ClearRuleIdMaps();

                UpdateUserRulesViewState(request.UserRulesType, (uint)request.Page, request.SearchQuery ?? string.Empty);

                return UserRulesViewState.Clone();
            });

            Logger.InfoAfterCall();
            return viewState;
        }

        /// <summary>
        /// Called to save simple user rules.
        /// </summary>
        public UserRulesViewState SaveUserRules(string rules, UserRulesType type)
        {
            Logger.InfoBeforeCall();
            var viewState = WrapCallWithLog(() =>
            {
                // Splits only on '\n'; with CRLF input each line keeps its trailing '\r'.
                var splittedRules = rules.Split(new [] { '\n' });

                var userFilterRules = new FilterSubscriptionRules
                {
                    Rules = new List<string>(),
                    DisabledRules = new List<string>(),
                    FilterId = RustConstants.UserFilterId,
                    FilterType = m_RuleTypeToSubscriptionTypeMapping[type]
                };

                foreach (var rule in splittedRules)
                {
                    // Blank lines, including a trailing newline, add no rule.
                    if (string.IsNullOrEmpty(rule))
                    {
                        continue;
                    }

                    // A line that is exactly the prefix, with nothing after it, is kept as an
                    // ordinary rule including the prefix.
                    if (StringUtils.StartsWith(rule, Commons.Constants.DISABLED_RULE_PREFIX) &&
                        rule.Length > Commons.Constants.DISABLED_RULE_PREFIX.Length)
                    {
                        //disabled rule, add it to a disabled rules saving it without the prefix
                        var commentRule = StringUtils.SubstringAfter(rule, Commons.Constants.DISABLED_RULE_PREFIX);
                        // The stripped text goes into both lists, the same shape
                        // GetUserRulesCollection reads to decide the enabled state.
                        userFilterRules.DisabledRules.Add(commentRule);

                        //anyway add it to a rules
                        userFilterRules.Rules.Add(commentRule);
                        continue;
                    }

                    userFilterRules.Rules.Add(rule);
                }

                // Sends the whole set in one call, then clears the maps because every position may
                // have changed.
                m_ApiClient.SaveUserRules(userFilterRules);

                ClearRuleIdMaps();
                // Resets to page 0 with no search query.
                UpdateUserRulesViewState(type, 0, string.Empty);

                return UserRulesViewState.Clone();
            });

            m_Hub.PublishAsync(new ClientSciterUseFilterUpdatedMessage() { FilterType = m_RuleTypeToSubscriptionTypeMapping[type]});

            Logger.InfoAfterCall();
            return viewState;
        }

        /// <summary>
        /// Called to import the user rules from the path specified.
        /// </summary>
        public UserRulesViewState ImportUserRules(string path, UserRulesType type)
        {
            Logger.InfoBeforeCall();
            var viewState = WrapCallWithLog(() =>
            {
                // After the import, the maps are cleared and page 0 is rebuilt without a search
                // query, as in the other bulk operations.
                m_ApiClient.ImportUserFilter(path, RustConstants.UserFilterId,
                    m_RuleTypeToSubscriptionTypeMapping[type]);

                ClearRuleIdMaps();
                UpdateUserRulesViewState(type, 0, string.Empty);
                return UserRulesViewState.Clone();
            });

            m_Hub.PublishAsync(new ClientSciterUseFilterUpdatedMessage() { FilterType = m_RuleTypeToSubscriptionTypeMapping[type]});

            Logger.InfoAfterCall();
            return viewState;
        }

        /// <summary>
        /// Called to export the all user rules to the path specified.
        /// </summary>
        public void ExportUserRules(string path, UserRulesType type)
        {
            // Export changes no rules, so it leaves the maps and view state alone and publishes
            // nothing.
            Logger.LogMethodNameWrapper(() => m_ApiClient.ExportUserFilter(path, RustConstants.UserFilterId, m_RuleTypeToSubscriptionTypeMapping[type]),
                MESSAGE_ON_EXCEPTION);
        }

        /// <summary>
        /// Called to delete all user rules
        /// </summary>
        /// <returns>The user rules view state</returns>
        public UserRulesViewState DeleteAllUserRules(UserRulesType type)
        {
            Logger.InfoBeforeCall();
            var viewState = WrapCallWithLog(() =>
            {
                // Empties the user filter of this type; the rebuild that follows yields 0 pages
                // and an empty rule list.
                m_ApiClient.ClearUserFilterRules(RustConstants.UserFilterId, m_RuleTypeToSubscriptionTypeMapping[type]);
                ClearRuleIdMaps();
                UpdateUserRulesViewState(type, 0, string.Empty);

                return UserRulesViewState.Clone();
            });

            m_Hub.PublishAsync(new ClientSciterUseFilterUpdatedMessage() { FilterType = m_RuleTypeToSubscriptionTypeMapping[type]});

            Logger.InfoAfterCall();
            return viewState;
        }

        /// <summary>
        /// For deleting all user rules, user rules import, and updating the whole Sciter user rules page we
        /// need to reset all the rule Ids we are using, because all the rules might be changed in the FLM,
        /// e.g. their order might be altered.
        /// </summary>
        private void ClearRuleIdMaps()
        {
            // Both maps are cleared together so they stay inverse.
            m_FlmIndexToSciterRuleId.Clear();
            m_SciterRuleIdToFlmIndex.Clear();
        }

        /// <summary>
        /// Called to get all simple user rules
        /// </summary>
        public UserRules GetUserRules(UserRulesType type)
        {
            Logger.InfoBeforeCall();
            var viewState = WrapCallWithLog(() =>
            {
                // May rebuild the id maps as a side effect, although only the rule text and
                // enabled state are used here.
                var rules = GetUserRulesCollection(type);

                var result = new UserRules();

                var builder = new StringBuilder();
                foreach (var rule in rules)
                {
                    // GetUserRulesCollection sets FilterId to RustConstants.UserFilterId for every
                    // rule, so this check always passes.
                    if (rule.FilterId == RustConstants.UserFilterId)
                    {
                        if (!rule.IsEnabled)
                        {
                            // Disabled rules carry the same prefix that SaveUserRules strips, so
                            // this text can be passed back to SaveUserRules.
                            builder.Append(Commons.Constants.DISABLED_RULE_PREFIX);
                        }

                        builder.AppendLine(rule.RuleText);
                    }
                }

                result.Rules = builder.ToString();
                return result;
            });

            Logger.InfoAfterCall();
            return viewState;
        }

        /// <summary>
        /// Wraps a call to function <paramref name="func" /> with <see cref="Logger.LogMethodNameWrapper" />.
        /// </summary>
        private static T WrapCallWithLog<T>(Func<T> func, [CallerMemberName] string callingMethodName = null)
        {
            // The result is captured by the closure; it stays default(T) unless func completes.
            var result = default(T);
            // callingMethodName is passed on so the log names the public method, not this helper.
            Logger.LogMethodNameWrapper(() =>
            {
                result = func();
            }, MESSAGE_ON_EXCEPTION, callingMethodName: callingMethodName);

            return result;
        }

        #endregion


    }
}
