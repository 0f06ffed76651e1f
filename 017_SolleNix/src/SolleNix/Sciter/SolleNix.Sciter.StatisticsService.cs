/*
 * Declares statistics queries for general, multi-application, DNS and company statistics, each
 * with its own request and response type. It also covers clearing statistics and getting or
 * setting StatisticsSettings. Only ClearStatistics and SetStatisticsSettings return an
 * OperationResult.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IStatisticsService
	{
		GeneralStatisticsResponse GetGeneralStatistics(GeneralStatisticsRequest obj);

		MultiApplicationStatisticsResponse GetMultiApplicationStatistics(MultiApplicationStatisticsRequest obj);

		DnsStatisticsResponse GetDnsStatistics(DnsStatisticsRequest obj);

		CompanyStatisticsResponse GetCompanyStatistics(CompanyStatisticsRequest obj);

		OperationResult ClearStatistics(EmptyValue obj);

		StatisticsSettings GetStatisticsSettings(EmptyValue obj);

		OperationResult SetStatisticsSettings(StatisticsSettings obj);
	}
}
