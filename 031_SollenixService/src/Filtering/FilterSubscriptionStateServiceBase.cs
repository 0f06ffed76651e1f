/*
 * Gives one kind of filter subscription, picked by the derived class through SubscriptionType, a
 * view over a shared filter-manager state service. It lists installed or enabled subscriptions,
 * reads and saves rule sets, and reads subscription metadata. Most members pass straight through
 * to the injected state service. They use either this class's own subscription or list type, or a
 * type the caller gives. Subscription links are parsed into query parameters, the main
 * subscription value is looked up in them, and each metadata lookup runs under a per-instance
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.Models.Model.AdBlocker;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Network;
using SolleNix.Utils.Base.Utils;
using FilterListManager;

namespace Sollenix.Service.Filtering
{
	public abstract class FilterSubscriptionStateServiceBase : IFilterSubscriptionStateServiceBase
	{
		/// <summary>
		/// Shared store that every query and save in this class goes to; it is set once in the
		/// constructor.
		/// </summary>
		private readonly IFilterManagerStateService _filterManagerStateService;

		/// <summary>
		/// Makes metadata lookups on one instance run one at a time; taken only in
		/// GetSubscriptionMeta.
		/// </summary>
		private readonly object _subscriptionMetaSetLockObject = new object();

		/// <summary>
		/// Key for the main subscription in parsed link parameters; GetSubscriptionsMetaSet and
		/// GetQueryParameters spell the same text inline, so changing this value alone changes no
		/// lookup.
		/// </summary>
		private const string SubscriptionPropName = "abp:subscribe";

		private const string SubscriptionPropNameVariant = "subscribe.adblockplus.org";

		/// <summary>
		/// Each derived class sets this; ListType and the overloads without a type argument use it
		/// to keep calls to that one subscription kind.
		/// </summary>
		protected abstract FilterSubscriptionType SubscriptionType { get; }

		protected FilterListType ListType => SubscriptionType.ToFilterListType();

		protected FilterSubscriptionStateServiceBase(IFilterManagerStateService filterManagerStateService)
		{
			_filterManagerStateService = filterManagerStateService;
		}

		/// <summary>
		/// This is a lazy iterator: nothing runs, not even the first log call, until enumeration
		/// starts. A null source or a null types array yields nothing, and an empty types array
		/// means no type filter.
		/// </summary>
		public IEnumerable<FilterSubscription> GetInstalledFilterSubscriptions(bool? enabledValue, params FilterSubscriptionType[] types)
		{
			Logger.InfoBeforeCall(null);
			IEnumerable<FilterSubscription> filterSubscriptions = _filterManagerStateService.GetFilterSubscriptions();
			if (filterSubscriptions == null || types == null)
			{
				Logger.InfoAfterCall(null);
				yield break;
			}
			Logger.Verbose("{ClassName}.{MethodName}: Get all installed filter subscriptions and iterate them. EnabledValue: {EnabledValue}", new object[2] { "GetInstalledFilterSubscriptions", enabledValue });
			foreach (FilterSubscription item in filterSubscriptions)
			{
				FilterSubscriptionType filterType = item.FilterType;
				if (types.Any() && !types.Contains(filterType))
				{
					continue;
				}
				int filterId = item.FilterId;
				bool isInstalled = item.IsInstalled;
				bool isEnabled = item.IsEnabled;
				// With no enabledValue, only installed items pass; with true or false, an item
				// passes when IsEnabled matches, whatever IsInstalled is. Example: enabledValue
				// false with IsInstalled false and IsEnabled false yields the item, while
				// enabledValue null skips it.
				if ((!enabledValue.HasValue && isInstalled) || isEnabled == enabledValue)
				{
					Logger.Verbose("{ClassName}.{MethodName}: Filter {FilterId} is: 'Installed: {IsInstalled}'", new object[2] { "GetInstalledFilterSubscriptions", filterId });
					yield return item;
				}
			}
			Logger.InfoAfterCall(null);
		}

		/// <summary>
		/// Limits the listing to this service's own subscription type.
		/// </summary>
		public IEnumerable<FilterSubscription> GetInstalledFilterSubscriptions(bool? enabledValue)
		{
			return GetInstalledFilterSubscriptions(enabledValue, SubscriptionType);
		}

		/// <summary>
		/// Limited by ListType, unlike GetAllFilterSubscriptions, which returns every list type.
		/// </summary>
		public List<FilterSubscription> GetFilterSubscriptions()
		{
			return _filterManagerStateService.GetFilterSubscriptionsByType(ListType);
		}

		public FilterSubscriptionRules GetFilterSubscriptionRules(int filterId)
		{
			return GetFilterSubscriptionRules(filterId, SubscriptionType);
		}

		public List<FilterSubscriptionRulesRaw> GetActiveRulesRaw()
		{
			return _filterManagerStateService.GetActiveRulesRaw(SubscriptionType);
		}

		public List<FilterSubscriptionRulesRaw> GetFilterRulesAsStrings(List<int> filterIds)
		{
			return _filterManagerStateService.GetFilterRulesAsStrings(filterIds, SubscriptionType);
		}

		/// <summary>
		/// Takes the type from the caller instead of SubscriptionType, so it can reach rules of
		/// other subscription kinds.
		/// </summary>
		public List<FilterSubscriptionRulesRaw> GetActiveRulesRaw(FilterSubscriptionType filterType)
		{
			return _filterManagerStateService.GetActiveRulesRaw(filterType);
		}

		public List<FilterSubscriptionRulesRaw> GetFilterRulesAsStrings(List<int> filterIds, FilterSubscriptionType filterType)
		{
			return _filterManagerStateService.GetFilterRulesAsStrings(filterIds, filterType);
		}

		public List<FilterSubscriptionGroup> GetFilterGroups()
		{
			return _filterManagerStateService.GetFilterGroups();
		}

		public List<FilterSubscription> GetAllFilterSubscriptions()
		{
			return _filterManagerStateService.GetFilterSubscriptions();
		}

		public List<FilterSubscription> GetFilterSubscriptionsByType(FilterListType type)
		{
			return _filterManagerStateService.GetFilterSubscriptionsByType(type);
		}

		public FilterSubscriptionRules GetFilterSubscriptionRules(int filterId, FilterSubscriptionType filterType)
		{
			Logger.Info("{ClassName}.{MethodName}: Start getting filter subscription rules for filterId: {FilterId}", new object[1] { filterId });
			FilterSubscriptionRules filterSubscriptionRules = _filterManagerStateService.GetFilterSubscriptionRules(filterId, filterType);
			Logger.Info("{ClassName}.{MethodName}: Filter subscription rules has been got for filterId: {FilterId}", new object[1] { filterId });
			return filterSubscriptionRules;
		}

		/// <summary>
		/// A null argument throws NullReferenceException at the first log line, before anything is
		/// saved.
		/// </summary>
		public void SaveFilterSubscriptionRules(FilterSubscriptionRules filterSubscriptionRules, bool isSilent = false)
		{
			Logger.Info("{ClassName}.{MethodName}: Start saving rules for filterId: {FilterId}", new object[1] { filterSubscriptionRules.FilterId });
			_filterManagerStateService.SaveFilterSubscriptionRules(filterSubscriptionRules, isSilent);
			Logger.Info("{ClassName}.{MethodName}: Rules have been saved for filterId: {FilterId}", new object[1] { filterSubscriptionRules.FilterId });
		}

		/// <summary>
		/// Returns null when the link has no main subscription parameter. Required is set only when
		/// the second key is present, so callers must allow it to stay null.
		/// </summary>
		public FilterSubscriptionMetaSet GetSubscriptionsMetaSet(string path)
		{
			Dictionary<string, string> queryParameters = GetQueryParameters(path);
			if (!queryParameters.TryGetValue("abp:subscribe", out var value))
			{
				Logger.Warn("{ClassName}.{MethodName}: Cant get subscription metadata for: {0}", new object[1] { path });
				return null;
			}
			FilterSubscriptionMetaSet filterSubscriptionMetaSet = new FilterSubscriptionMetaSet
			{
				Main = GetSubscriptionMeta(value, queryParameters)
			};
			if (!queryParameters.TryGetValue("subscribe.adblockplus.org", out var value2))
			{
				Logger.Verbose("{ClassName}.{MethodName}: Query parameters don't contains required subscription prop name: {0}", new object[1] { path });
				return filterSubscriptionMetaSet;
			}
			filterSubscriptionMetaSet.Required = GetSubscriptionMeta(value2, queryParameters);
			return filterSubscriptionMetaSet;
		}

		/// <summary>
		/// The lock covers both the lookup and the conversion, so concurrent callers on the same
		/// instance wait for each other.
		/// </summary>
		public FilterSubscriptionMeta GetSubscriptionMeta(string subscriptionPath, Dictionary<string, string> subscriptionParameters = null)
		{
			lock (_subscriptionMetaSetLockObject)
			{
				Logger.Verbose("{ClassName}.{MethodName}: Start getting subscription meta info for: {0}", new object[1] { subscriptionPath });
				FilterSubscriptionMeta filterSubscriptionMeta = _filterManagerStateService.GetFilterListMetadata(subscriptionPath).ToFilterSubscriptionMeta();
				Logger.Verbose("{ClassName}.{MethodName}: Subscription meta info has been result: {0}, path: {1}", new object[2] { filterSubscriptionMeta, subscriptionPath });
				return filterSubscriptionMeta;
			}
		}

		/// <summary>
		/// new Uri throws UriFormatException on relative or malformed text before any branch runs.
		/// Links on the list-download host, or starting with the subscribe prefix, are read as
		/// ordinary query strings. All others go through UrlUtils.GetParametersFromPath with that
		/// prefix.
		/// </summary>
		private Dictionary<string, string> GetQueryParameters(string filterPath)
		{
			Uri uri = new Uri(filterPath);
			if (!filterPath.StartsWithIgnoreCase("https://easylist-downloads.adblockplus.org/") && !uri.Host.StartsWithIgnoreCase("easylist-downloads.adblockplus.org") && !filterPath.StartsWithIgnoreCase("abp:subscribe"))
			{
				return UrlUtils.GetParametersFromPath(filterPath, "abp:subscribe");
			}
			return UrlUtils.GetQueryParameters(filterPath);
		}
	}
}
