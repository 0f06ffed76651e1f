/*
 * WCF contract for reading a statistics summary, reading statistics between a start date and an
 * end date, and resetting statistics. The reset is one-way, so the caller gets no confirmation.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Sollenix.Domain.Stat;

namespace Sollenix.Domain.Contracts
{
	[ServiceContract]
	public interface IStatisticsService : IDisposable
	{
		[OperationContract]
		StatisticsSummary GetStatisticsSummary();

		[OperationContract(IsOneWay = true)]
		void ResetStatistics();

		[OperationContract]
		List<Statistics> GetStatistics(DateTime startDate, DateTime endDate);
	}
}
