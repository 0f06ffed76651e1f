/*
 * Manages the filter subscriptions and user rule lists of one subscription type, which each
 * subclass fixes through SubscriptionType. Subscription changes go to IFilterManagerService, using
 * the FilterListType that ListType derives from SubscriptionType. Stored metadata is read through
 * IFilterManagerStateService. User rule lists are read and written as FilterSubscriptionRules
 * through IFilterSubscriptionStateService. A rule's id is its index in Rules, and a rule is
 * disabled when its text also appears in DisabledRules. Nearly every successful change ends with
 * NotifyFiltersChanged. Enabling filters also queues their ids for a throttled forced update that
 * runs later under its own lock.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.License;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.Service.Models.Model.Update;
using Sollenix.Service.Settings;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Client;
using SolleNix.Utils.Ipc.Events;
using SolleNix.Utils.Threading;
using FilterListManager;
using Sollenix.Service.AdBlocker;
using Sollenix.Commons.Network;
using TinyMessenger;

namespace Sollenix.Service.Filtering
{
	/// <summary>
	/// Abstract base whose subclasses supply SubscriptionType and may override
	/// SelectFiltersToUpdateState and Dispose; all state is per instance except the throttle key,
	/// which is shared by instances of the same SubscriptionType.
	/// </summary>
	public abstract class FilterSubscriptionServiceBase : IFilterSubscriptionServiceBase, System.IDisposable {
		private readonly Dictionary<string, FilterSubscription> _cachedCustomFilters = new Dictionary<string, FilterSubscription>();
		/// <summary>
		/// Taken only by DisableFilterRule and EnableFilterRules, so those two serialize their
		/// read-modify-save, while the other rule-editing methods do not take it.
		/// </summary>
		private readonly object _rulesStateChangeLockObject = new object();
		/// <summary>
		/// Guards _filterIdsToUpdate, which is filled by DeferRelatedFilterUpdate and drained by
		/// the throttled UpdateRelatedFilters, possibly on another thread.
		/// </summary>
		private readonly object _filterUpdateDeferralLockObject = new object();
		/// <summary>
		/// A set, so an id enabled several times before the throttled run is force-updated once.
		/// </summary>
		private readonly HashSet<int> _filterIdsToUpdate = new HashSet<int>();
		private readonly IFilterManagerStateService _filterManagerStateService;
		private readonly IFilterManagerService _filterManagerService;
		private readonly ILocalFilterTrackingHelper _localFilterTrackingHelper;
		private readonly ILicenseService _license;
		private readonly IGeneralSettingsService _generalSettingsService;

		protected readonly ITinyMessengerHub m_Hub;

		protected readonly ICommunicationService m_CommunicationService;
		protected readonly IFilterSubscriptionStateService m_FilterSubscriptionStateService;
		private readonly IFilterSubscriptionParser _filterSubscriptionParser;

		protected abstract FilterSubscriptionType SubscriptionType { get; }
		/// <summary>
		/// Derived on every read, so it always matches the subclass's SubscriptionType.
		/// </summary>
		protected FilterListType ListType => SubscriptionType.ToFilterListType();

		/// <summary>
		/// Matches a line that is exactly "#" or "#" followed by whitespace and anything, e.g. "#
		/// Title" matches but "##div" and "#text" do not, so the latter are imported as rules.
		/// </summary>
		private const string HeadingLinePattern = "^#(\\s.*)?$|^#$";

		/// <summary>
		/// Delay handed to ThrottleEvent for the deferred forced update, i.e. 5 seconds.
		/// </summary>
		private const int FilterUpdateThrottleDelayInMilliseconds = 5000;

		/// <summary>
		/// Combined with SubscriptionType to form the throttle key, so each subscription type is
		/// throttled separately.
		/// </summary>
		private const string FilterUpdateThrottleKeyTemplate = "DeferredFilterUpdate";

		protected FilterSubscriptionServiceBase(ITinyMessengerHub hub,
			IFilterManagerStateService filterManagerStateService,
			IFilterManagerService filterManagerService,
			ILocalFilterTrackingHelper localFilterTrackingHelper,
			ICommunicationService communicationService,
			IFilterSubscriptionParser filterSubscriptionParser,
			ILicenseService licenseService,
			IFilterSubscriptionStateService filterSubscriptionStateService,
			IGeneralSettingsService generalSettingsService) {
			Logger.InfoStartCreating(this);
			_filterManagerStateService = filterManagerStateService;
			_filterManagerService = filterManagerService;
			_localFilterTrackingHelper = localFilterTrackingHelper;
			m_CommunicationService = communicationService;
			m_Hub = hub;
			_license = licenseService;
			m_FilterSubscriptionStateService = filterSubscriptionStateService;
			_filterSubscriptionParser = filterSubscriptionParser;
			_generalSettingsService = generalSettingsService;
			Logger.InfoCompleteCreating(this);
		}

		/// <summary>
		/// Writes Rules in stored order, one per line, prefixing those whose text is in
		/// DisabledRules with Constants.DISABLED_RULE_PREFIX; ImportUserFilter reads the same
		/// prefix back as disabled. Failures are logged and rethrown.
		/// </summary>
		public void ExportUserFilter(string filePath, int userFilterId) {
			try {
				var ruleSet = m_FilterSubscriptionStateService.GetFilterSubscriptionRules(userFilterId, SubscriptionType);
				var disabledRules = new HashSet<string>(ruleSet.DisabledRules);

				// A set makes the per-rule disabled lookup cheap; duplicate rule texts that are
				// disabled are all written with the prefix.
				var filterLines = ruleSet.Rules.Select(x => disabledRules.Contains(x) ? Constants.DISABLED_RULE_PREFIX + x : x).ToList();

				// Save to file
				File.WriteAllLines(filePath, filterLines, Encoding.UTF8);
			}
			catch (System.Exception ex) {
				Logger.Warn("ExportUserFilter: couldn't export user filter to {0}. Error: {1}", filePath, ex);
				throw;
			}
		}

		/// <summary>
		/// Appends rules from a file to the user filter and merges their disabled state. Prefixed
		/// lines end up disabled, and plain lines end up enabled even if they were disabled before.
		/// Failures are logged and rethrown.
		/// </summary>
		public void ImportUserFilter(string filePath, int userFilterId) {
			try {
				Logger.Info("ImportUserFilter started");
				// When FileUtils reports windows-1251 the file is decoded with that code page,
				// otherwise as UTF-8.
				var isWindows1251 = FileUtils.IsWindows1251(filePath);
				var encoding = isWindows1251 ? Encoding.GetEncoding("windows-1251") : Encoding.UTF8;
				var filterLines = File.ReadAllLines(filePath, encoding);

				// Blank lines and lines matching the heading pattern are skipped, but a prefixed
				// line is handled before that check.
				var headerLinesRegex = new Regex(HeadingLinePattern, RegexOptions.Compiled);
				var importedRules = new List<string>();
				var enabledRules = new List<string>();

				var disabledRules = new HashSet<string>();
				foreach (var filterLine in filterLines) {
					// Despite their names, enabledRules collects the prefixed lines, which are
					// added to DisabledRules below, and disabledRules collects plain lines, which
					// are removed from it.
					if (StringUtils.StartsWith(filterLine, Constants.DISABLED_RULE_PREFIX)) {
						var disabledRuleWithoutPrefix = StringUtils.SubstringAfter(filterLine, Constants.DISABLED_RULE_PREFIX);
						// A line holding only the prefix carries no rule and is skipped.
						if (string.IsNullOrEmpty(disabledRuleWithoutPrefix)) {
							Logger.Warn("ImportUserFilter this is line not valid rule: {0}", filePath);
							continue;
						}

						enabledRules.Add(disabledRuleWithoutPrefix);
						importedRules.Add(disabledRuleWithoutPrefix);
					}
					else if (!string.IsNullOrEmpty(filterLine) && !headerLinesRegex.IsMatch(filterLine)) {
						disabledRules.Add(filterLine);
						importedRules.Add(filterLine);
					}
				}

				var ruleSet = m_FilterSubscriptionStateService.GetFilterSubscriptionRules(userFilterId, SubscriptionType);
				// Imported rules go after the existing ones; Distinct then drops later duplicates,
				// so a rule already present keeps its position.
				ruleSet.Rules.AddRange(importedRules);

				var rules = ruleSet.Rules.Distinct().ToList();
				// Example: stored DisabledRules [a], file lines "a" and prefixed "b" give [a, b]
				// minus {a} = [b], so a becomes enabled and b disabled.
				var newDisabledRules = ruleSet.DisabledRules.Union(enabledRules).Where(x => !disabledRules.Contains(x)).Distinct().ToList();

				var userRules = new FilterSubscriptionRules {
					DisabledRules = newDisabledRules, FilterId = userFilterId, Rules = rules, FilterType = SubscriptionType
				};

				// Saved with isSilent false, then a change notification is published.
				m_FilterSubscriptionStateService.SaveFilterSubscriptionRules(userRules, false);
				NotifyFiltersChanged();
			}
			catch (System.Exception ex) {
				Logger.Warn("ImportUserFilter: couldn't import user filter from {0}. Error: {1}", filePath, ex);
				throw;
			}
		}

		/// <summary>
		/// Installs the Required entry before Main, and notifies once after both. An exception from
		/// Required stops Main from being installed and is logged and rethrown.
		/// </summary>
		public void InstallCustomFilterSubscription(FilterSubscriptionMetaSet subscriptionMetaSet) {
			try {
				Logger.Verbose("InstallCustomFilterSubscription start: {0}", subscriptionMetaSet);
				InstallFilterSubscription(subscriptionMetaSet.Required);
				InstallFilterSubscription(subscriptionMetaSet.Main);

				NotifyFiltersChanged();
			}
			catch (System.Exception ex) {
				Logger.Error("InstallCustomFilterSubscription: couldn't install {0}. Error: {1}", subscriptionMetaSet, ex);
				throw;
			}
		}

		/// <summary>
		/// Creates an empty custom filter (no subscription URL, trusted) in this list type,
		/// refusing a name that exactly matches an installed subscription of the same type.
		/// </summary>
		public void InstallCustomUserFilterSubscription(string filterName, string filterDescription) {
			try {
				Logger.Verbose("InstallCustomUserFilterSubscription start: name={0}, description={1}", filterName, filterDescription);

				var isAlreadyInstalled = m_FilterSubscriptionStateService
					.GetInstalledFilterSubscriptions(null, SubscriptionType)
					.FirstOrDefault(x => x.Name == filterName) != null;

				if (isAlreadyInstalled) {
					// Thrown inside the try, so it is logged by the catch below and rethrown to
					// the caller.
					throw new System.InvalidOperationException("Failed to install filter " + filterName + ": already installed");
				}

				var dst = ListType;
				var filterSubscription = _filterManagerService.InstallCustomFilter(string.Empty, true, filterName, filterDescription, dst);

				var installedFilter = filterSubscription.ToFilterSubscription(SubscriptionType);
				// A null conversion result is treated as a failed install and thrown after the
				// manager call has already run.
				if (installedFilter == null) {
					throw new System.InvalidOperationException("Failed to install filter " + filterName);
				}

				NotifyFiltersChanged();
			}
			catch (System.Exception ex) {
				Logger.Error("InstallCustomUserFilterSubscription: couldn't install name={0}, description={1}. Error: {2}", filterName, filterDescription, ex);
				throw;
			}
		}

		/// <summary>
		/// Errors from pulling metadata are logged and swallowed, and then no change notification
		/// is sent.
		/// </summary>
		public void ReloadMetaData() {
			Logger.Verbose("ReloadMetaData started");

			try {
				_filterManagerService.PullMetadata();
				NotifyFiltersChanged();
			}
			catch (System.Exception ex) {
				Logger.Warn("ReloadMetaData error: {0}", ex);
			}

			Logger.Verbose("ReloadMetaData finished");
		}

		/// <summary>
		/// Returns one result per filter: SuccessfullyUpdated for filters in each UpdatedList and
		/// Failed for each reported error. Only the successful path publishes
		/// ServiceFiltersChangedMessage, and only over the communication service, not the hub.
		/// </summary>
		public List<UpdateResult<FilterSubscription>> CheckFilterSubscriptionsUpdates(bool ignoreFiltersExpiration, params FilterSubscriptionType[] types) {
			Logger.Info("CheckFiltersUpdates start. IgnoreFiltersExpiration={0}", ignoreFiltersExpiration);
			var filterUpdateResults = new List<UpdateResult<FilterSubscription>>();

			// A missing license or license service aborts with an empty list, not with FailedToCheck
			// results.
			if (IsLicenseDeactivatedOrExpired()) {
				Logger.Info("CheckFiltersUpdates aborted");
				return filterUpdateResults;
			}

			// When offline, every installed filter of the requested types is reported as FailedToCheck
			// and nothing is contacted.
			var isInternetAvailable = InternetUtils.FullCheckInternetAvailability(false);
			if (!isInternetAvailable) {
				Logger.Warn("Internet is not available, do not need to check filter updates");
				// Null types are passed through as the type filter to
				// GetInstalledFilterSubscriptions.
				foreach (var local in m_FilterSubscriptionStateService.GetInstalledFilterSubscriptions(null, types)) {
					filterUpdateResults.Add(new UpdateResult<FilterSubscription>(local, Sollenix.Service.Models.EntityUpdateStatus.FailedToCheck));
				}

				return filterUpdateResults;
			}

			// A null types array yields null here and is passed on as such to UpdateFilters.
			var filterListTypes = types?.Select(x => x.ToFilterListType()).ToArray();

			var results = _filterManagerService.UpdateFilters(ignoreFiltersExpiration, false, filterListTypes);
			foreach (var result in results) {
				// A list type with no result contributes neither updates nor errors, since the
				// error processing below is skipped too.
				if (result.Value == null) {
					Logger.Info("CheckFiltersUpdates: result value is null, dst={0}", result.Key);
					continue;
				}

				var type = result.Key.ToFilterSubscriptionType();
				foreach (var fullFilter in result.Value.UpdatedList) {
					filterUpdateResults.Add(new UpdateResult<FilterSubscription>(fullFilter.ToFilterSubscription(type), Sollenix.Service.Models.EntityUpdateStatus.SuccessfullyUpdated));
				}

				ProcessUpdateFilterErrors(result, filterUpdateResults);
			}

			m_CommunicationService.Publish(new Sollenix.Ipc.Events.ServiceFiltersChangedMessage());
			Logger.Info("CheckFiltersUpdates completed");
			return filterUpdateResults;
		}

		/// <summary>
		/// Adds a Failed entry for each error, using the filter's stored metadata for this list
		/// type.
		/// </summary>
		private void ProcessUpdateFilterErrors(KeyValuePair<FilterListType, UpdateResult> result, ICollection<UpdateResult<FilterSubscription>> updateFilterResults) {
			if (result.Value?.FiltersErrors == null) {
				Logger.Verbose("ProcessUpdateFilterErrors: error is null, dst={0}", result.Key);
				return;
			}

			foreach (var filterError in result.Value.FiltersErrors) {
				// Filters whose update failed are reported as Failed with their stored metadata.
				var metaBase = _filterManagerStateService.GetFilterSubscription(filterError.FilterId, result.Key);
				updateFilterResults.Add(new UpdateResult<FilterSubscription>(metaBase, Sollenix.Service.Models.EntityUpdateStatus.Failed));
			}
		}

		/// <summary>
		/// Applies trust and metadata locally, installs missing filters when enabling, sets the
		/// enabled state, notifies, then queues a forced update. Ids with no local metadata are
		/// skipped by the first three steps, but the whole list is still queued for the update.
		/// </summary>
		public void UpdateFilterSubscriptionState(List<int> filtersIds, bool enabled, bool? trusted, bool installIfMissing, bool isUserConsentNecessary = false) {
			if (filtersIds.Count == 0) {
				Logger.Verbose("UpdateFilterSubscriptionState: Empty list of ids to toggle");
				return;
			}
			// An empty list returns above with no manager calls and no notification.
			Logger.Verbose("UpdateFilterSubscriptionState start: filterIds=[{0}], enable={1}", string.Join(", ", filtersIds), enabled);
			var dst = ListType;
			var filtersToUpdateState = new List<FilterSubscription>();
			var filtersToInstallIds = new List<int>();

			UpdateFilterRulesLocalState(dst, filtersIds, installIfMissing, trusted, filtersToUpdateState, filtersToInstallIds);

			InstallFilterSubscriptionRemote(enabled, dst, filtersToInstallIds);

			UpdateMissingRemoteRules(filtersToUpdateState, dst, enabled, isUserConsentNecessary);

			NotifyFiltersChanged();

			DeferRelatedFilterUpdate(enabled, filtersIds);

			Logger.Verbose("UpdateFilterSubscriptionState complete: filterIds=[{0}], enable={1}", string.Join(", ", filtersIds), enabled);
		}

		/// <summary>
		/// Fills filtersToUpdateState and filtersToInstallIds for the later steps. It also writes
		/// each filter's trust flag and current name back through SetFilterMetadata.
		/// </summary>
		private void UpdateFilterRulesLocalState(FilterListType dst, List<int> filtersIds, bool installIfMissing,
			bool? trusted, List<FilterSubscription> filtersToUpdateState, List<int> filtersToInstallIds) {
			foreach (var filterId in filtersIds) {
				var localMeta = _filterManagerStateService.GetFilterSubscription(filterId, dst);
				if (localMeta == null) {
					Logger.Verbose("UpdateFilterSubscriptionState: Local metadata not found for id {0}, dst {1}", filterId, dst);
					continue;
				}

				filtersToUpdateState.Add(localMeta);

				// Sets new trust state for metadata
				if (trusted.HasValue) {
					localMeta.IsTrusted = trusted.Value;
				}

				// Only refresh (i.e. install) requested metas that require another installation step 
				if (installIfMissing && !localMeta.IsInstalled) {
					// Queued only when the caller asked for installation and the stored metadata
					// says the filter is not installed.
					filtersToInstallIds.Add(filterId);
				}

				// Apply new state
				_filterManagerService.SetFilterMetadata(filterId, dst, localMeta.IsTrusted, localMeta.Name);
			}
		}

		/// <summary>
		/// Runs only when enabling, and calls InstallFilters even when the id list is empty.
		/// </summary>
		private void InstallFilterSubscriptionRemote(bool enable, FilterListType dst, List<int> filtersToInstallIds) {
			if (!enable) {
				Logger.Verbose("InstallFilterSubscriptionRemote: Preliminary installation is not required for disabled state");
				return;
			}

			var results = _filterManagerService.InstallFilters(filtersToInstallIds, dst, false, false);
			Logger.Verbose("InstallFilterSubscriptionRemote: Pulling metadata completed for filters [{0}]. Error count: {1}",
				string.Join(", ", filtersToInstallIds), results?.FiltersErrors.Count);
		}

		/// <summary>
		/// Adds the ids to the pending set and schedules UpdateRelatedFilters through
		/// ThrottleEvent. Nothing is queued when disabling or when the update period is -1.
		/// </summary>
		private void DeferRelatedFilterUpdate(bool enable, List<int> filterIds) {
			// Do not update filters if keeping them up to date is disabled
			if (!enable) {
				Logger.Verbose("DeferRelatedFilterUpdate: Aborting related filter promotion - filter is disabled");
				return;
			}

			var updatesDisabled = _generalSettingsService.GetFiltersUpdatePeriod() == -1L;
			if (updatesDisabled) {
				Logger.Verbose("DeferRelatedFilterUpdate: Aborting related filter promotion - updates disabled");
				return;
			}

			lock (_filterUpdateDeferralLockObject) {
				foreach (var id in filterIds) {
					_filterIdsToUpdate.Add(id);
				}
			}

			// The key is "DeferredFilterUpdate_" plus the subscription type; whichever run happens
			// drains every id queued so far.
			ThrottleEvent.Throttle(string.Format("{0}_{1}", FilterUpdateThrottleKeyTemplate, SubscriptionType), UpdateRelatedFilters, System.TimeSpan.FromMilliseconds(FilterUpdateThrottleDelayInMilliseconds));
			Logger.Verbose("DeferRelatedFilterUpdate: Throttled for [{0}] filter IDs", string.Join(", ", filterIds));
		}

		/// <summary>
		/// Copies and clears the pending ids under the lock, then calls the manager outside it so
		/// new ids can be queued meanwhile. Ids drained here are dropped when the license check
		/// fails or the update throws; exceptions are only logged.
		/// </summary>
		private void UpdateRelatedFilters() {
			List<int> idsToUpdate;
			lock (_filterUpdateDeferralLockObject) {
				if (_filterIdsToUpdate.Count == 0) {
					return;
				}
				idsToUpdate = new List<int>(_filterIdsToUpdate);
				_filterIdsToUpdate.Clear();
			}

			Logger.Info("UpdateRelatedFilters start: filters: {0}", string.Join(", ", idsToUpdate));
			if (IsLicenseDeactivatedOrExpired()) {
				Logger.Info("UpdateRelatedFilters: aborting due to expired or missing license");
				return;
			}

			try {
				_filterManagerService.ForceUpdateFilters(idsToUpdate);
				NotifyFiltersChanged();
				Logger.Info("UpdateRelatedFilters complete: filters: {0}", string.Join(", ", idsToUpdate));
			}
			catch (System.Exception ex) {
				Logger.Warn("UpdateRelatedFilters: couldn't update filters [{0}]. Error: {1}", string.Join(", ", idsToUpdate), ex);
			}
		}

		/// <summary>
		/// True when the license service is null, has no LicenseInfo, or the license is expired.
		/// </summary>
		private bool IsLicenseDeactivatedOrExpired() {
			var shouldAbort = _license?.LicenseInfo == null || _license.LicenseInfo.IsExpired;
			Logger.Verbose("IsLicenseDeactivatedOrExpired = {0}", shouldAbort);
			return shouldAbort;
		}

		/// <summary>
		/// The subclass hook picks which ids get the new state; the base version picks all of them.
		/// </summary>
		private void UpdateMissingRemoteRules(IEnumerable<FilterSubscription> filterSubscriptionsToUpdate, FilterListType type, bool state, bool isUserConsentNecessary) {
			var filtersToUpdateStateIds = SelectFiltersToUpdateState(filterSubscriptionsToUpdate, state, isUserConsentNecessary);
			Logger.Verbose("UpdateMissingRemoteRules: rules [{0}] => state {1}", string.Join(", ", filtersToUpdateStateIds), state);


			_filterManagerService.SetFiltersState(filtersToUpdateStateIds, type, state);
		}

		/// <summary>
		/// Sends the same message instance both to the in-process hub and over the communication
		/// service.
		/// </summary>
		private void NotifyFiltersChanged() {
			var msg = new Sollenix.Ipc.Events.ServiceFiltersChangedMessage();
			m_Hub.Publish(msg);
			m_CommunicationService.Publish(msg);
		}

		/// <summary>
		/// The base ignores state and isUserConsentNecessary and returns every id, duplicates
		/// included; overrides may filter using them.
		/// </summary>
		protected virtual List<int> SelectFiltersToUpdateState(IEnumerable<FilterSubscription> filterSubscriptionsToUpdate, bool state, bool isUserConsentNecessary) {
			return filterSubscriptionsToUpdate.Select(x => x.FilterId).ToList();
		}

		/// <summary>
		/// A null or empty list only logs a warning.
		/// </summary>
		public void AddFilterSubscription(List<int> filterIds, bool isUserConsentNecessary) {
			if (CollectionUtils.IsNullOrEmpty(filterIds)) {
				Logger.Warn("AddFilterSubscription: urls collection is empty");
				return;
			}

			InstallFilterSubscription(filterIds, isUserConsentNecessary);
		}

		/// <summary>
		/// Installs the ids and then sets them enabled. A null install result returns without
		/// setting state or notifying.
		/// </summary>
		private void InstallFilterSubscription(List<int> filterIds, bool isUserConsentNecessary) {
			Logger.Verbose("InstallFilterSubscription start for filter ids: ({0}).", string.Join(", ", filterIds));

			var updateResult = _filterManagerService.InstallFilters(filterIds, ListType, true, true);
			if (updateResult == null) {
				Logger.Warn("InstallFilterSubscription: no result is returned for filter ids: ({0})", string.Join(", ", filterIds));
				return;
			}

			var dst = ListType;
			// When UpdatedList has an entry, its first entry is converted for every id; otherwise
			// each id's stored metadata is looked up.
			var fullFilterList = updateResult.UpdatedList?.FirstOrDefault();
			var filters = new List<FilterSubscription>();
			foreach (var filterId in filterIds) {
				var filter = fullFilterList == null
					? _filterManagerStateService.GetFilterSubscription(filterId, dst)
					: fullFilterList.ToFilterSubscription(SubscriptionType);
				filters.Add(filter);
			}

			UpdateMissingRemoteRules(filters, dst, true, isUserConsentNecessary);
			NotifyFiltersChanged();
			Logger.Verbose("InstallFilterSubscription completed for filter ids: ({0})", string.Join(", ", filterIds));
		}

		/// <summary>
		/// An id with no stored metadata in this list type is ignored without notification.
		/// </summary>
		public void RemoveFilterSubscription(int filterId) {
			Logger.Verbose("RemoveFilterSubscription start for id: {0}.", filterId);
			var dst = ListType;
			var filter = _filterManagerStateService.GetFilterSubscription(filterId, dst);
			// If filter not found, there is nothing to change
			if (filter == null) {
				Logger.Verbose("RemoveFilterSubscription: could not find filter in database");
				return;
			}

			_filterManagerService.DeleteFilterSubscription(filterId, dst);
			NotifyFiltersChanged();
			Logger.Verbose("RemoveFilterSubscription completed for id: {0}.", filterId);
		}

		public bool AddUserFilterRules(List<string> rules, int userFilterId) {
			return AddUserFilterRules(rules, userFilterId, false);
		}

		/// <summary>
		/// Drops null or whitespace-only entries and inserts the rest at the front of Rules,
		/// keeping their order. For example, Rules [a, b] plus [" ", c, d] becomes [c, d, a, b].
		/// Duplicates are not removed here, and isSilent is passed to the save.
		/// </summary>
		protected bool AddUserFilterRules(List<string> rules, int userFilterId, bool isSilent)
		{
			Logger.Verbose("AddRule rules.Count=({0})", rules.Count);

			if (CollectionUtils.IsNullOrEmpty(rules))
			{
				Logger.Verbose("rules collection is empty");
				return false;
			}

			var selectedRules = rules.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
			if (selectedRules.Count == 0) {
				Logger.Warn("All rules are empty");
				return false;
			}

			if (selectedRules.Count < rules.Count) {
				Logger.Warn("{0} rules are empty", rules.Count - selectedRules.Count);
			}

			var ruleSet = m_FilterSubscriptionStateService.GetFilterSubscriptionRules(userFilterId, SubscriptionType);
			ruleSet.Rules.InsertRange(0, selectedRules);
			var rulesCount = selectedRules.Count;

			// Save rules state
			m_FilterSubscriptionStateService.SaveFilterSubscriptionRules(ruleSet, isSilent);
			Logger.Verbose("New rules has been applied count={0}", rulesCount);

			NotifyFiltersChanged();

			Logger.Verbose("AddRule complete");
			// Always true at this point, since an empty selection returned false above.
			return rulesCount > 0;
		}


		/// <summary>
		/// Replaces the text at index ruleId. An out-of-range id changes nothing, but the rules are
		/// still saved, a notification is sent and true is returned. DisabledRules is keyed by
		/// text, so a disabled old text stays listed and the new text is enabled unless already
		/// listed.
		/// </summary>
		public bool UpdateUserFilterRuleText(long ruleId, string newRuleText, int userFilterId) {
			Logger.Verbose("UpdateRuleText start ruleId=({0}), newRuleText=({1}).", ruleId, newRuleText);
			if (string.IsNullOrWhiteSpace(newRuleText)) {
				throw new System.ArgumentException("Rule text could not be empty", nameof(newRuleText));
			}

			var ruleSet = m_FilterSubscriptionStateService.GetFilterSubscriptionRules(userFilterId, SubscriptionType);
			if (ruleId >= 0 && ruleId < ruleSet.Rules.Count) {
				ruleSet.Rules[(int) ruleId] = newRuleText;
			}

			m_FilterSubscriptionStateService.SaveFilterSubscriptionRules(ruleSet, false);

			NotifyFiltersChanged();

			Logger.Verbose("UpdateRuleText complete ruleId=({0}), newRuleText=({1}).", ruleId, newRuleText);
			return true;
		}

		public bool RemoveUserFilterRules(List<long> ruleIds, int userFilterId) {
			return RemoveUserFilterRules(ruleIds, userFilterId, false);
		}

		/// <summary>
		/// Overwrites the stored rule set for this filter with empty Rules and DisabledRules.
		/// </summary>
		public void ClearUserFilterRules(int userFilterId) {
			Logger.InfoBeforeCall();
			m_FilterSubscriptionStateService.SaveFilterSubscriptionRules(new FilterSubscriptionRules {
				DisabledRules = new List<string>(),
				Rules = new List<string>(),
				FilterId = userFilterId,
				FilterType = SubscriptionType
			}, false);
			NotifyFiltersChanged();
			Logger.InfoAfterCall();
		}

		/// <summary>
		/// Saves the given set as is and sends no change notification.
		/// </summary>
		public void SaveUserRules(FilterSubscriptionRules filterSubscriptionRules) {
			Logger.InfoBeforeCall();
			m_FilterSubscriptionStateService.SaveFilterSubscriptionRules(filterSubscriptionRules, false);
			Logger.InfoAfterCall();
		}

		/// <summary>
		/// Indices outside Rules are skipped and repeats collapse in the set. The set is saved and
		/// a notification sent even when nothing was removed, and the result is true only if a rule
		/// was removed.
		/// </summary>
		protected bool RemoveUserFilterRules(List<long> ruleIds, int userFilterId, bool isSilent) {
			Logger.Verbose("RemoveRule: {0} rules has been requested to remove", ruleIds.Count);
			var ruleSet = m_FilterSubscriptionStateService.GetFilterSubscriptionRules(userFilterId, SubscriptionType);
			var ruleIdsToRemove = new HashSet<int>();
			foreach (var id in ruleIds) {
				var ruleId = (int) id;
				if (ruleId < 0 || ruleId >= ruleSet.Rules.Count) {
					Logger.Verbose("RemoveRule: invalid rule id {0}", id);
					continue;
				}

				ruleIdsToRemove.Add(ruleId);
			}

			var removedRulesCount = RemoveIndexesFromFilterSubscriptionRulesSet(ruleSet, ruleIdsToRemove);

			m_FilterSubscriptionStateService.SaveFilterSubscriptionRules(ruleSet, isSilent);

			NotifyFiltersChanged();

			Logger.Verbose("RemoveRule: {0} rules sets requested. {1} rules are removed", ruleIds.Count, removedRulesCount);
			return removedRulesCount > 0;
		}

		/// <summary>
		/// Precondition: indices are distinct and within Rules, otherwise the capacity below can be
		/// wrong or negative. Disabled state is removed by text, so Rules [x, y, x] with
		/// DisabledRules [x] and index 0 removed becomes [y, x] with DisabledRules empty, enabling
		/// the remaining x.
		/// </summary>
		internal static int RemoveIndexesFromFilterSubscriptionRulesSet(FilterSubscriptionRules ruleSet, ICollection<int> removedIndices) {
			var oldCount = ruleSet.Rules.Count;
			var updatedRules = new List<string>(oldCount - removedIndices.Count);
			var removedSet = new HashSet<string>();
			var removedCount = 0;

			for (int index = 0; index < oldCount; ++index) {
				var rule = ruleSet.Rules[index];
				if (removedIndices.Contains(index)) {
					removedSet.Add(rule);
					removedCount += 1;
				}
				else {
					updatedRules.Add(rule);
				}
			}

			ruleSet.Rules = updatedRules;

			if (removedSet.Count > 0) {
				ruleSet.DisabledRules.RemoveAll(x => removedSet.Contains(x));
			}

			return removedCount;
		}

		/// <summary>
		/// Adds the text of each valid index to DisabledRules, then de-duplicates so a rule already
		/// disabled is listed once.
		/// </summary>
		public void DisableFilterRule(int filterId, List<long> rulesIds) {
			lock (_rulesStateChangeLockObject) {
				var ruleSet = m_FilterSubscriptionStateService.GetFilterSubscriptionRules(filterId, SubscriptionType);
				foreach (var id in rulesIds) {
					var ruleId = (int) id;
					if (ruleId < 0 || ruleId >= ruleSet.Rules.Count) {
						Logger.Verbose("DisableFilterRule: invalid rule id {0} for filter {1}", id, filterId);
						continue;
					}

					var rule = ruleSet.Rules[ruleId];
					Logger.Verbose("DisableFilterRule: applying [{0}] to rule of id {1} for filter {2}", rule, id, filterId);

					ruleSet.DisabledRules.Add(rule);

					Logger.Verbose("DisableFilterRule: completed for rule {0} of filter {1}", id, filterId);
				}

				ruleSet.DisabledRules = ruleSet.DisabledRules.Distinct().ToList();
				m_FilterSubscriptionStateService.SaveFilterSubscriptionRules(ruleSet, false);
				NotifyFiltersChanged();
				Logger.Verbose("DisableFilterRule: completed in total for filter {0}", filterId);
			}
		}

		/// <summary>
		/// Removes the first matching text from DisabledRules for each valid index; an index whose
		/// rule is not disabled changes nothing.
		/// </summary>
		public void EnableFilterRules(int filterId, List<long> rulesIds) {
			lock (_rulesStateChangeLockObject) {
				var ruleSet = m_FilterSubscriptionStateService.GetFilterSubscriptionRules(filterId, SubscriptionType);
				foreach (var id in rulesIds) {
					var ruleId = (int) id;
					if (ruleId < 0 || ruleId >= ruleSet.Rules.Count) {
						Logger.Verbose("DisableFilterRule: invalid rule id {0} for filter {1}", id, filterId);
						continue;
					}

					var rule = ruleSet.Rules[ruleId];
					Logger.Verbose("EnableFilterRules: removing [{0}] from disabled rules by rule of id {1} for filter {2}", rule, id, filterId);

					if (ruleSet.DisabledRules.Contains(rule)) {
						ruleSet.DisabledRules.Remove(rule);
					}

					Logger.Verbose("EnableFilterRules: completed for rule {0} of filter {1}", id, filterId);
				}

				m_FilterSubscriptionStateService.SaveFilterSubscriptionRules(ruleSet, false);
				NotifyFiltersChanged();
				Logger.Verbose("EnableFilterRules: completed in total for filter {0}", filterId);
			}
		}

		/// <summary>
		/// Install filter rule subscription.
		/// It may install filter from database or download rules from network
		/// </summary>
		/// <param name="filterSubscriptionMeta">Metadata with rules info</param>
		private void InstallFilterSubscription(FilterSubscriptionMeta filterSubscriptionMeta) {
			// A null meta is ignored so a missing Required or Main entry can be skipped.
			var filterSubscriptionMetaVar = filterSubscriptionMeta;
			if (filterSubscriptionMetaVar == null) {
				return;
			}

			Logger.Verbose("Installing rules {0}", filterSubscriptionMetaVar);
			var dst = ListType;
			// An existing subscription is found by matching SubscriptionUrl among this list type's
			// subscriptions; otherwise one is parsed from the meta.
			var filterSubscription = m_FilterSubscriptionStateService.GetFilterSubscriptionsByType(dst).FirstOrDefault(x => StringUtils.Equals(x.SubscriptionUrl, filterSubscriptionMetaVar.SubscriptionUrl));
			var notInstalled = filterSubscription == null;
			if (notInstalled) {
				filterSubscription = _filterSubscriptionParser.ParseFromMeta(filterSubscriptionMetaVar, SubscriptionType);
				if (filterSubscription == null) {
					throw new System.Exception("Filter meta is empty, while installing filter subscription");
				}
			}

			// A subscription with RustConstants.SpecialFilterId is neither installed, enabled nor
			// watched.
			if (filterSubscription.FilterId == RustConstants.SpecialFilterId) {
				Logger.Verbose("Subscription with FilterId {0} is AG special filter. Skipping install", RustConstants.SpecialFilterId);
				return;
			}

			if (notInstalled || !filterSubscription.IsInstalled) {
				if (filterSubscription.IsCustom) {
					var createdFilter = _filterManagerService.InstallCustomFilter(filterSubscription.SubscriptionUrl, filterSubscription.IsTrusted, filterSubscription.Name, filterSubscription.Description, dst);
					filterSubscription = createdFilter.ToFilterSubscription(SubscriptionType);
				}
				else {
					var results = _filterManagerService.InstallFilters(new List<int> {filterSubscription.FilterId}, dst, true, true);

					// When the install returns no updated filter, the stored or parsed
					// subscription is used as is.
					if (results.UpdatedList.Any()) {
						filterSubscription = results.UpdatedList.FirstOrDefault().ToFilterSubscription(SubscriptionType);
					}
				}
			}

			if (filterSubscription == null) {
				throw new System.Exception("Filter returned null upon creation and installation");
			}

			// Enables the subscription with isUserConsentNecessary true, then registers a local
			// watcher for it.
			UpdateMissingRemoteRules(new List<FilterSubscription> {filterSubscription}, dst, true, true);
			_localFilterTrackingHelper.AddSubscriptionWatcher(filterSubscription);

			Logger.Verbose("Installed rules {0}", filterSubscriptionMetaVar.Name);
		}

		/// <summary>
		/// Clearing the pending ids makes a throttled UpdateRelatedFilters that fires later return
		/// without calling the manager.
		/// </summary>
		public virtual void Dispose() {
			lock (_filterUpdateDeferralLockObject) {
				_filterIdsToUpdate.Clear();
			}
		}
	}
}
