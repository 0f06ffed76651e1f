/*
 * Declares the WCF contract for managing filter groups, filter subscriptions and single filter
 * rules. Most operations are request-reply and return their result to the caller. Export and
 * import of the user filter are one-way, so the caller gets no reply or fault and cannot tell from
 * the call when the file work has finished.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Sollenix.Domain.Filters;
using Sollenix.Domain.Settings;

namespace Sollenix.Domain.Contracts
{
	[ServiceContract]
	public interface IAntibannerService : IDisposable
	{
		[OperationContract]
		void ReloadMetaData();

		[OperationContract]
		List<FilterSubscription> CheckFilterSubscriptionsUpdates(bool forced);

		[OperationContract]
		List<FilterGroup> GetFilterGroups();

		[OperationContract]
		List<FilterSubscription> GetFilterSubscriptions();

		[OperationContract]
		FilterSubscription GetFilterSubscription(int filterId);

		[OperationContract]
		void UpdateFilterSubscriptionState(int filterId, bool enabled);

		[OperationContract]
		void AddFilterSubscription(int filterId);

		[OperationContract]
		void RemoveFilterSubscription(int filterId);

		[OperationContract]
		IEnumerable<AdFilterRule> GetAllFilterRules();

		/// <summary>
		/// Adding a rule returns an int, while updating or removing one returns only a bool.
		/// </summary>
		[OperationContract]
		int AddFilterRule(AdFilterRule filterRule);

		[OperationContract]
		bool UpdateFilterRule(AdFilterRule filterRule);

		[OperationContract]
		bool RemoveFilterRule(AdFilterRule filterRule);

		[OperationContract(IsOneWay = true)]
		void ExportUserFilter(string filePath);

		[OperationContract(IsOneWay = true)]
		void ImportUserFilter(string filePath);
	}
}
