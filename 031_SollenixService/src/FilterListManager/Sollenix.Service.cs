/*
 * Converts between the filter list library's types and the service's subscription models, and
 * wraps a non-cached filter service so that its reads can be served from caches.
 * FilterListManagerMapper translates filter list types, rules, metadata, groups and full lists in
 * both directions. Most of its conversions log a warning and return null when given null input.
 * FilterManagerService passes each call to the non-cached service first. Only after that call
 * returns does it delete entries from three caches: the subscription list under one string key,
 * raw active rules per subscription type, and per-filter rules keyed by filter id and type.
 * Language change messages from the hub trigger ChangeLocale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sollenix.Commons.Localization;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.Service.Settings;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using FilterListManager;

namespace Sollenix.Service.FilterListManager {
	/// <summary>
	/// Extension methods that copy fields between the library's filter objects and the service's
	/// subscription models, adding fallbacks for empty URLs, zero timestamps and missing titles.
	/// </summary>
	internal static class FilterListManagerMapper {
		/// <summary>
		/// Looks the type up in FilterListTypeToSubscriptionType. On a miss it logs an error and
		/// returns the default FilterSubscriptionType that TryGetValue leaves in the out variable,
		/// so callers always get a value instead of an exception.
		/// </summary>
		public static FilterSubscriptionType ToFilterSubscriptionType(this global::FilterListManager.FilterListType filterListType) {
			FilterSubscriptionType subscriptionType;
			if (!FilterListTypeToSubscriptionType.TryGetValue(filterListType, out subscriptionType)) {
				Logger.Error(xz.ahj.dd());
			}
			return subscriptionType;
		}
		/// <summary>
		/// Reverse lookup through the inverted table; a miss behaves the same way, logging and
		/// returning the default FilterListType.
		/// </summary>
		public static global::FilterListManager.FilterListType ToFilterListType(this FilterSubscriptionType subscriptionType) {
			global::FilterListManager.FilterListType filterListType;
			if (!SubscriptionTypeToFilterListType.TryGetValue(subscriptionType, out filterListType)) {
				Logger.Error(xz.ahj.dE());
			}
			return filterListType;
		}
		/// <summary>
		/// The subscription type is not stored on the rules, so the caller passes it in. ToList
		/// gives the result its own lists, separate from the library object's collections.
		/// </summary>
		public static FilterSubscriptionRules ToFilterSubscriptionRules(this global::FilterListManager.FilterListRules rules, global::FilterListManager.FilterListType filterListType) {
			if (rules == null) {
				Logger.Warn(xz.ahj.de(), xz.ahj.dF());
				return null;
			}
			int filterId = rules.FilterId;
			return new FilterSubscriptionRules{
				FilterId = filterId,
				DisabledRules = rules.DisabledRules.ToList<string>(),
				Rules = rules.Rules.ToList<string>(),
				FilterType = ToFilterSubscriptionType(filterListType)
			};
		}
		/// <summary>
		/// A null source yields null rather than an empty list, and an empty source yields an empty
		/// list. DisabledRules is set to null on every item built here.
		/// </summary>
		public static List<FilterSubscriptionRulesRaw> ToFilterSubscriptionRulesRaw(this IEnumerable<ActiveRulesInfoRaw> activeRules) {
			if (activeRules == null) {
				Logger.Warn(xz.ahj.de(), xz.ahj.df());
				return null;
			}
			var result = new List<FilterSubscriptionRulesRaw>();
			foreach (ActiveRulesInfoRaw activeRule in activeRules) {
				var rulesRaw = new FilterSubscriptionRulesRaw{
					FilterId = activeRule.FilterId,
					Rules = activeRule.Rules,
					DisabledRules = (string)null
				};
				result.Add(rulesRaw);
			}
			return result;
		}
		/// <summary>
		/// Same shape as the overload above, except that disabled rules are carried over unchanged.
		/// </summary>
		public static List<FilterSubscriptionRulesRaw> ToFilterSubscriptionRulesRaw(this IEnumerable<global::FilterListManager.FilterListRulesRaw> filterRules) {
			if (filterRules == null) {
				Logger.Warn(xz.ahj.de(), xz.ahj.df());
				return null;
			}
			var result = new List<FilterSubscriptionRulesRaw>();
			foreach (global::FilterListManager.FilterListRulesRaw filterRule in filterRules) {
				var rulesRaw = new FilterSubscriptionRulesRaw{
					FilterId = filterRule.FilterId,
					Rules = filterRule.Rules,
					DisabledRules = filterRule.DisabledRules
				};
				result.Add(rulesRaw);
			}
			return result;
		}
		/// <summary>
		/// Fills the Rules and DisabledRules collections already present on the newly constructed
		/// library object through AddRange instead of assigning new lists.
		/// </summary>
		public static global::FilterListManager.FilterListRules ToFilterListRules(this FilterSubscriptionRules rules) {
			if (rules == null) {
				Logger.Warn(xz.ahj.de(), xz.ahj.dF());
				return null;
			}
			var result = new global::FilterListManager.FilterListRules{FilterId = rules.FilterId};
			result.Rules.AddRange(rules.Rules);
			result.DisabledRules.AddRange(rules.DisabledRules);
			return result;
		}
		/// <summary>
		/// Not an extension method. Both timestamps are Unix values converted through
		/// ConvertFromUnix, and Expires is widened to long.
		/// </summary>
		public static FilterSubscriptionMeta ToFilterSubscriptionMeta(StoredFilterMetadata metadata) {
			return new FilterSubscriptionMeta{
				Description = metadata.Description,
				Expires = (long)metadata.Expires,
				Homepage = metadata.Homepage,
				IsTrusted = metadata.IsTrusted,
				LastUpdateTime = DateTimeUtils.ConvertFromUnix(metadata.TimeUpdated, false, true),
				Name = metadata.Title,
				SubscriptionUrl = metadata.SubscriptionUrl,
				Version = metadata.Version
			};
		}
		/// <summary>
		/// The library metadata carries no expiry or trust flag here, so Expires is fixed at 0 and
		/// IsTrusted at false.
		/// </summary>
		public static FilterSubscriptionMeta ToFilterSubscriptionMeta(this FilterListMetadata metadata) {
			if (metadata == null) {
				Logger.Warn(xz.ahj.dG(), xz.ahj.dg());
				return null;
			}
			var result = new FilterSubscriptionMeta{
				Description = metadata.Description,
				Expires = 0L,
				Homepage = metadata.Homepage,
				IsTrusted = false,
				Name = metadata.Title,
				SubscriptionUrl = metadata.Url,
				Version = metadata.Version
			};
			// TimeUpdated arrives as a string. RoundtripKind keeps a trailing Z or offset, so a
			// UTC value is shifted to the machine's zone by ToLocalTime. A value without any zone
			// marker parses as Unspecified, which ToLocalTime also treats as UTC.
			if (DateTime.TryParse(metadata.TimeUpdated, (IFormatProvider)null, DateTimeStyles.RoundtripKind, out DateTime timeUpdated)) {
				result.LastUpdateTime = timeUpdated.ToLocalTime();
			} else {
				// On a parse failure the raw text is logged and the current time is used, so
				// LastUpdateTime is never left at its default.
				Logger.Error(xz.ahj.dH(), xz.ahj.dg(), metadata.TimeUpdated);
				result.LastUpdateTime = SolleNix.Utils.Base.DateTimeProviders.DateTimeUtils.Now;
			}
			return result;
		}
		/// <summary>
		/// A null or empty SubscriptionUrl falls back to DownloadUrl. A GroupId of 0 becomes
		/// CustomGroupId, and null Tags become an empty list, so consumers never see a zero group
		/// or a null tag list.
		/// </summary>
		public static FilterSubscription ToFilterSubscription(this StoredFilterMetadata metadata, global::FilterListManager.FilterListType filterListType) {
			FilterSubscriptionType subscriptionType = ToFilterSubscriptionType(filterListType);
			var subscription = new FilterSubscription{
				Description = metadata.Description,
				Expires = (long)metadata.Expires,
				Homepage = metadata.Homepage,
				IsTrusted = metadata.IsTrusted,
				LastUpdateTime = DateTimeUtils.ConvertFromUnix(metadata.LastDownloadTime, false, true),
				LastUpdateCheckTime = DateTimeUtils.ConvertFromUnix(metadata.TimeUpdated, false, true),
				Name = metadata.Title,
				SubscriptionUrl = string.IsNullOrEmpty(metadata.SubscriptionUrl) ? metadata.DownloadUrl : metadata.SubscriptionUrl,
				Version = metadata.Version,
				DisplayNumber = metadata.DisplayNumber,
				FilterId = metadata.Id,
				GroupId = metadata.GroupId == 0 ? Sollenix.Commons.RustConstants.FilterListManagerConstants.CustomGroupId : metadata.GroupId,
				IsCustom = metadata.IsCustom,
				FilterType = subscriptionType,
				Languages = metadata.Languages.ToList<string>(),
				IsEditable = IsEditable(metadata),
				Tags = metadata.Tags == null ? new List<int>() : metadata.Tags.Select(tag => tag.Id).ToList(),
				IsInstalled = metadata.IsInstalled,
				IsEnabled = metadata.IsEnabled
			};
			// For a list that was never downloaded, LastUpdateTime shows the last check time
			// instead of the converted zero timestamp.
			if (metadata.LastDownloadTime == 0L) {
				subscription.LastUpdateTime = subscription.LastUpdateCheckTime;
			}
			return subscription;
		}
		/// <summary>
		/// Not an extension method. Only DisplayNumber, id and name cross over, so the description,
		/// localizations and type of the service group are dropped.
		/// </summary>
		public static global::FilterListManager.FilterGroup ToFilterGroup(FilterSubscriptionGroup group) {
			if (group == null) {
				Logger.Warn(xz.ahj.dh(), xz.ahj.dI());
				return null;
			}
			return new global::FilterListManager.FilterGroup{
				DisplayNumber = group.DisplayNumber,
				Id = group.GroupId,
				Name = group.Name
			};
		}
		/// <summary>
		/// Description is set to a fixed string from xz.ahj.DA() and Localizations to an empty
		/// list. The type comes from the caller.
		/// </summary>
		public static FilterSubscriptionGroup ToFilterSubscriptionGroup(this global::FilterListManager.FilterGroup group, FilterSubscriptionType subscriptionType) {
			if (group == null) {
				Logger.Warn(xz.ahj.dh(), xz.ahj.di());
				return null;
			}
			return new FilterSubscriptionGroup{
				Name = group.Name,
				GroupId = group.Id,
				DisplayNumber = group.DisplayNumber,
				Description = xz.ahj.DA(),
				Localizations = new List<LocalizationItem>(),
				FilterType = subscriptionType
			};
		}
		/// <summary>
		/// IsEditable here is simply the negation of IsCustom, unlike the StoredFilterMetadata
		/// overload, which uses the URL-based IsEditable check.
		/// </summary>
		public static FilterSubscription ToFilterSubscription(this FullFilterList filterList, FilterSubscriptionType subscriptionType) {
			var subscription = new FilterSubscription{
				Description = filterList.Description,
				Expires = (long)filterList.Expires,
				Homepage = filterList.Homepage,
				IsTrusted = filterList.IsTrusted,
				LastUpdateTime = DateTimeUtils.ConvertFromUnix(filterList.LastDownloadTime, false, true),
				Name = GetName(filterList),
				SubscriptionUrl = string.IsNullOrEmpty(filterList.SubscriptionUrl) ? filterList.DownloadUrl : filterList.SubscriptionUrl,
				Version = filterList.Version,
				FilterId = filterList.Id,
				DisplayNumber = filterList.DisplayNumber,
				GroupId = filterList.GroupId,
				IsCustom = filterList.IsCustom,
				IsEditable = !filterList.IsCustom,
				LastUpdateCheckTime = DateTimeUtils.ConvertFromUnix(filterList.TimeUpdated, false, true),
				Languages = filterList.Languages.ToList<string>(),
				Tags = filterList.Tags.Select(tag => tag.Id).ToList(),
				FilterType = subscriptionType
			};
			// Same zero-download fallback as the StoredFilterMetadata overload.
			if (filterList.LastDownloadTime == 0L) {
				subscription.LastUpdateTime = subscription.LastUpdateCheckTime;
			}
			return subscription;
		}
		/// <summary>
		/// The only mapping table, holding two pairs. Its values must stay distinct, because
		/// ToDictionary below throws on a duplicate key and that would fail the whole class's
		/// static initialisation.
		/// </summary>
		private static readonly Dictionary<global::FilterListManager.FilterListType, FilterSubscriptionType> FilterListTypeToSubscriptionType = new Dictionary<global::FilterListManager.FilterListType, FilterSubscriptionType>{
			{ global::FilterListManager.FilterListType.CustomRuleList, FilterSubscriptionType.Standard },
			{ global::FilterListManager.FilterListType.EssentialWhiteList, FilterSubscriptionType.Dns }
		};
		/// <summary>
		/// Static field initialisers run in textual order, so this inverse must stay below the
		/// table it is built from.
		/// </summary>
		private static readonly Dictionary<FilterSubscriptionType, global::FilterListManager.FilterListType> SubscriptionTypeToFilterListType = FilterListTypeToSubscriptionType.ToDictionary(pair => pair.Value, pair => pair.Key);
		/// <summary>
		/// A non-custom list is never editable, and a custom list with no download URL always is.
		/// Any other custom list is editable only if its URL starts, ignoring case, with the fixed
		/// prefix from xz.ahj.Cz().
		/// </summary>
		private static bool IsEditable(StoredFilterMetadata metadata) {
			if (!metadata.IsCustom) {
				return false;
			}
			if (string.IsNullOrEmpty(metadata.DownloadUrl)) {
				return true;
			}
			return StringUtils.StartsWithIgnoreCase(metadata.DownloadUrl, xz.ahj.Cz());
		}
		/// <summary>
		/// A custom list with an empty title is shown under its download URL, while a non-custom
		/// list always keeps its title even if that is empty.
		/// </summary>
		private static string GetName(FullFilterList filterList) {
			if (!filterList.IsCustom) {
				return filterList.Title;
			}
			if (!string.IsNullOrEmpty(filterList.Title)) {
				return filterList.Title;
			}
			return filterList.DownloadUrl;
		}
	}
}
namespace Sollenix.Service.FilterListManager {
	/// <summary>
	/// Cache-invalidating wrapper: every call delegates to _notCachedService and then deletes the
	/// cache entries that the call may have made stale.
	/// </summary>
	public class FilterManagerService : IFilterManagerService {
		/// <summary>
		/// Subscribes to language changes at construction, so the instance is reachable from the
		/// hub for as long as that subscription exists.
		/// </summary>
		public FilterManagerService(IFilterManagerNotCachedService filterManagerNotCachedService, Cache.IFilterManagerCache<Tuple<int, FilterSubscriptionType>, FilterSubscriptionRules> filterSubscriptionRulesCache, Cache.IFilterManagerCache<FilterSubscriptionType, List<FilterSubscriptionRulesRaw>> activeRulesRawCache, Cache.IFilterManagerCache<string, List<FilterSubscription>> filterSubscriptionsCache, TinyMessenger.ITinyMessengerHub hub) {
			_notCachedService = filterManagerNotCachedService;
			_filterSubscriptionRulesCache = filterSubscriptionRulesCache;
			_activeRulesRawCache = activeRulesRawCache;
			_filterSubscriptionsCache = filterSubscriptionsCache;
			hub.Subscribe<LanguageChangedMessage>(this.OnLanguageChanged);
		}
		/// <summary>
		/// Forwards the current application language tag. The subscription cache is cleared only if
		/// the locale actually changed.
		/// </summary>
		private void OnLanguageChanged(LanguageChangedMessage message) {
			ChangeLocale(Sollenix.Commons.Culture.Localization.ApplicationLanguage.IetfLanguageTag);
		}
		public Dictionary<global::FilterListManager.FilterListType, UpdateResult> UpdateFilters(bool ignoreFiltersExpiration, bool ignoreFiltersStatus, params global::FilterListManager.FilterListType[] filterTypes) {
			Dictionary<global::FilterListManager.FilterListType, UpdateResult> results = _notCachedService.UpdateFilters(ignoreFiltersExpiration, ignoreFiltersStatus, filterTypes);
			this.InvalidateUpdatedFilters(results);
			return results;
		}
		/// <summary>
		/// A null or empty result leaves every cache untouched, the subscription list included.
		/// Otherwise the list is cleared once, then each type's entries are cleared.
		/// </summary>
		private void InvalidateUpdatedFilters(Dictionary<global::FilterListManager.FilterListType, UpdateResult> results) {
			if (results == null || results.Count <= 0) {
				Logger.Verbose(xz.ahj.ls());
				return;
			}
			_filterSubscriptionsCache.Delete(xz.ahj.lT());
			foreach (KeyValuePair<global::FilterListManager.FilterListType, UpdateResult> pair in results) {
				InvalidateUpdatedFilters(pair.Key, pair.Value);
			}
		}
		/// <summary>
		/// Uses the same invalidation path as UpdateFilters.
		/// </summary>
		public Dictionary<global::FilterListManager.FilterListType, UpdateResult> ForceUpdateFilters(List<int> filterIds, params global::FilterListManager.FilterListType[] filterTypes) {
			Dictionary<global::FilterListManager.FilterListType, UpdateResult> results = _notCachedService.ForceUpdateFilters(filterIds, filterTypes);
			InvalidateUpdatedFilters(results);
			return results;
		}
		/// <summary>
		/// For example, EssentialWhiteList with updated lists 3 and 7 maps to Dns. It then deletes
		/// the Dns raw rules and the keys (3, Dns) and (7, Dns). A result with no updated lists
		/// changes nothing.
		/// </summary>
		private void InvalidateUpdatedFilters(global::FilterListManager.FilterListType filterType, UpdateResult updateResult) {
			if (updateResult == null || updateResult.UpdatedList == null || updateResult.UpdatedList.Count == 0) {
				return;
			}
			FilterSubscriptionType subscriptionType = FilterListManagerMapper.ToFilterSubscriptionType(filterType);
			_activeRulesRawCache.Delete(subscriptionType);
			foreach (FullFilterList filterList in updateResult.UpdatedList) {
				Tuple<int, FilterSubscriptionType> key = Tuple.Create(filterList.Id, subscriptionType);
				_filterSubscriptionRulesCache.Delete(key);
			}
		}
		/// <summary>
		/// Metadata changes touch only the subscription list; both rules caches are kept.
		/// </summary>
		public void PullMetadata(params global::FilterListManager.FilterListType[] filterTypes) {
			_notCachedService.PullMetadata(filterTypes);
			_filterSubscriptionsCache.Delete(xz.ahj.lT());
		}
		/// <summary>
		/// Rules entries are dropped for every requested id, whatever the result reports as
		/// installed.
		/// </summary>
		public UpdateResult InstallFilters(List<int> filterIds, global::FilterListManager.FilterListType filterType, bool updateOnInstall, bool enableAfterInstall = true) {
			UpdateResult result = _notCachedService.InstallFilters(filterIds, filterType, updateOnInstall, enableAfterInstall);
			_filterSubscriptionsCache.Delete(xz.ahj.lT());
			FilterSubscriptionType subscriptionType = FilterListManagerMapper.ToFilterSubscriptionType(filterType);
			_activeRulesRawCache.Delete(subscriptionType);
			foreach (int filterId in filterIds) {
				Tuple<int, FilterSubscriptionType> key = Tuple.Create(filterId, subscriptionType);
				_filterSubscriptionRulesCache.Delete(key);
			}
			return result;
		}
		/// <summary>
		/// Only the subscription list and the raw active rules for the type are cleared. Per-filter
		/// rules entries are left as they are.
		/// </summary>
		public void SetFiltersState(int filterId, global::FilterListManager.FilterListType filterType, bool state) {
			_notCachedService.SetFiltersState(filterId, filterType, state);
			_filterSubscriptionsCache.Delete(xz.ahj.lT());
			FilterSubscriptionType subscriptionType = FilterListManagerMapper.ToFilterSubscriptionType(filterType);
			_activeRulesRawCache.Delete(subscriptionType);
		}
		/// <summary>
		/// Same invalidation as the single-id overload.
		/// </summary>
		public void SetFiltersState(List<int> filtersIds, global::FilterListManager.FilterListType filterType, bool state) {
			_notCachedService.SetFiltersState(filtersIds, filterType, state);
			_filterSubscriptionsCache.Delete(xz.ahj.lT());
			FilterSubscriptionType subscriptionType = FilterListManagerMapper.ToFilterSubscriptionType(filterType);
			_activeRulesRawCache.Delete(subscriptionType);
		}
		/// <summary>
		/// Clears all three caches for the removed ids, as InstallFilters does.
		/// </summary>
		public void UnInstallFilters(List<int> filterIds, global::FilterListManager.FilterListType filterType) {
			_notCachedService.UnInstallFilters(filterIds, filterType);
			_filterSubscriptionsCache.Delete(xz.ahj.lT());
			FilterSubscriptionType subscriptionType = FilterListManagerMapper.ToFilterSubscriptionType(filterType);
			_activeRulesRawCache.Delete(subscriptionType);
			foreach (int filterId in filterIds) {
				Tuple<int, FilterSubscriptionType> key = Tuple.Create(filterId, subscriptionType);
				_filterSubscriptionRulesCache.Delete(key);
			}
		}
		public void DeleteFilterSubscription(int filterId, global::FilterListManager.FilterListType type) {
			_notCachedService.DeleteFilterSubscription(filterId, type);
			_filterSubscriptionsCache.Delete(xz.ahj.lT());
			FilterSubscriptionType subscriptionType = FilterListManagerMapper.ToFilterSubscriptionType(type);
			_activeRulesRawCache.Delete(subscriptionType);
			Tuple<int, FilterSubscriptionType> key = Tuple.Create(filterId, subscriptionType);
			_filterSubscriptionRulesCache.Delete(key);
		}
		/// <summary>
		/// The new list's id is known only after the call, so its rules entry is deleted only when
		/// a list came back.
		/// </summary>
		public FullFilterList InstallCustomFilter(string downloadUrl, bool isTrusted, string title, string description, global::FilterListManager.FilterListType filterType) {
			FullFilterList filterList = _notCachedService.InstallCustomFilter(downloadUrl, isTrusted, title, description, filterType);
			_filterSubscriptionsCache.Delete(xz.ahj.lT());
			FilterSubscriptionType subscriptionType = FilterListManagerMapper.ToFilterSubscriptionType(filterType);
			_activeRulesRawCache.Delete(subscriptionType);
			if (filterList != null) {
				Tuple<int, FilterSubscriptionType> key = Tuple.Create(filterList.Id, subscriptionType);
				_filterSubscriptionRulesCache.Delete(key);
			}
			return filterList;
		}
		public bool ChangeLocale(string suggestedLocale) {
			bool changed = _notCachedService.ChangeLocale(suggestedLocale);
			if (changed) {
				_filterSubscriptionsCache.Delete(xz.ahj.lT());
			}
			return changed;
		}
		/// <summary>
		/// Title and trust changes clear only the subscription list cache.
		/// </summary>
		public void SetFilterMetadata(int filterId, global::FilterListManager.FilterListType filterType, bool isTrusted, string filterTitle) {
			_notCachedService.SetFilterMetadata(filterId, filterType, isTrusted, filterTitle);
			_filterSubscriptionsCache.Delete(xz.ahj.lT());
		}
		/// <summary>
		/// Does the actual filter work. Every public method here calls it before touching a cache.
		/// </summary>
		private readonly IFilterManagerNotCachedService _notCachedService;
		/// <summary>
		/// Keyed by filter id and subscription type, so the same id under different types is cached
		/// separately.
		/// </summary>
		private readonly Cache.IFilterManagerCache<Tuple<int, FilterSubscriptionType>, FilterSubscriptionRules> _filterSubscriptionRulesCache;
		private readonly Cache.IFilterManagerCache<FilterSubscriptionType, List<FilterSubscriptionRulesRaw>> _activeRulesRawCache;
		/// <summary>
		/// Every read and delete in this class uses the single key from xz.ahj.lT(), so one delete
		/// drops the whole cached list.
		/// </summary>
		private readonly Cache.IFilterManagerCache<string, List<FilterSubscription>> _filterSubscriptionsCache;
	}
}
