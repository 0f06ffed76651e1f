/*
 * Decides which of two injected services answers each filter-subscription call. Calls that carry a
 * subscription type go to the standard or DNS service by that type: rule lookup, active raw rules,
 * rule strings and saving. Saving reads the type from the rules object itself. Listing, group and
 * metadata calls go to the standard service only.
 */
using System;
using System.Collections.Generic;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Dns;
using Sollenix.Service.Models.Model.AdBlocker;
using FilterListManager;

namespace Sollenix.Service.Filtering
{
	public class FilterSubscriptionStateServiceRouter : IFilterSubscriptionStateService
	{
		private readonly IStandardFilterSubscriptionStateService _adBlockerStateService;

		private readonly IDnsFilterSubscriptionStateService _dnsStateService;

		public FilterSubscriptionStateServiceRouter(IStandardFilterSubscriptionStateService adBlockerStateService, IDnsFilterSubscriptionStateService dnsStateService)
		{
			_adBlockerStateService = adBlockerStateService;
			_dnsStateService = dnsStateService;
		}

		public IEnumerable<FilterSubscription> GetInstalledFilterSubscriptions(bool? enabledValue, params FilterSubscriptionType[] types)
		{
			// Passed to the standard service with the types unchanged, even when they name DNS
			// subscriptions.
			return _adBlockerStateService.GetInstalledFilterSubscriptions(enabledValue, types);
		}

		public FilterSubscriptionRules GetFilterSubscriptionRules(int filterId, FilterSubscriptionType filterType)
		{
			// The chosen service gets only the id and applies its own subscription type to the
			// lookup.
			return GetStateServiceByType(filterType).GetFilterSubscriptionRules(filterId);
		}

		public List<FilterSubscriptionRulesRaw> GetActiveRulesRaw(FilterSubscriptionType filterType)
		{
			return GetStateServiceByType(filterType).GetActiveRulesRaw();
		}

		public List<FilterSubscriptionRulesRaw> GetFilterRulesAsStrings(List<int> filterIds, FilterSubscriptionType filterType)
		{
			return GetStateServiceByType(filterType).GetFilterRulesAsStrings(filterIds);
		}

		public List<FilterSubscriptionGroup> GetFilterGroups()
		{
			return _adBlockerStateService.GetFilterGroups();
		}

		public List<FilterSubscription> GetAllFilterSubscriptions()
		{
			return _adBlockerStateService.GetAllFilterSubscriptions();
		}

		public List<FilterSubscription> GetFilterSubscriptionsByType(FilterListType type)
		{
			return _adBlockerStateService.GetFilterSubscriptionsByType(type);
		}

		public FilterSubscriptionMetaSet GetSubscriptionsMetaSet(string path)
		{
			return _adBlockerStateService.GetSubscriptionsMetaSet(path);
		}

		public FilterSubscriptionMeta GetSubscriptionMeta(string subscriptionPath, Dictionary<string, string> subscriptionParameters = null)
		{
			return _adBlockerStateService.GetSubscriptionMeta(subscriptionPath, subscriptionParameters);
		}

		public void SaveFilterSubscriptionRules(FilterSubscriptionRules filterSubscriptionRules, bool isSilent = false)
		{
			// Null rules throw NullReferenceException here, before any service is chosen.
			GetStateServiceByType(filterSubscriptionRules.FilterType).SaveFilterSubscriptionRules(filterSubscriptionRules, isSilent);
		}

		/// <summary>
		/// Only Standard and Dns are mapped. Any other value, including an undefined enum number,
		/// throws ArgumentOutOfRangeException, so a new subscription type needs its own arm here.
		/// </summary>
		private IFilterSubscriptionStateServiceBase GetStateServiceByType(FilterSubscriptionType type)
		{
			return type switch
			{
				FilterSubscriptionType.Standard => _adBlockerStateService, 
				FilterSubscriptionType.Dns => _dnsStateService, 
				_ => throw new ArgumentOutOfRangeException("type", type, "Can't get state service by type. The type doesn't belong FilterSubscriptionType"), 
			};
		}
	}
}
