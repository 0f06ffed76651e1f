using Sollenix.Commons.Model.Statistics;
using Sollenix.Service.Models.Model.Statistics;

namespace Sollenix.Service.Statistic
{
    /// <summary>
    /// Statistics service.
    /// </summary>
    public interface IStatisticsService
    {
        /// <summary>
        /// Gets common statistics.
        /// </summary>
        /// <param name="period">Period.</param>
        Statistics GetCommonStatistic(Period period);

        /// <summary>
        /// Gets statistics for multi application.
        /// </summary>
        /// <param name="multiApplicationUid">Multi application uid.</param>
        /// <param name="period">Period.</param>
        Statistics GetStatisticForMultiApplication(string multiApplicationUid, Period period);

        /// <summary>
        /// Gets statistics for application.
        /// </summary>
        /// <param name="applicationUid">Application uid.</param>
        /// <param name="period">Period.</param>
        Statistics GetStatisticForApplication(string applicationUid, Period period);

        /// <summary>
        /// Gets statistics for company.
        /// </summary>
        /// <param name="companyUid">Company uid.</param>
        /// <param name="period">Period.</param>
        Statistics GetStatisticForCompany(string companyUid, Period period);

        /// <summary>
        /// Gets statistics for domain.
        /// </summary>
        /// <param name="domainName">Domain name.</param>
        /// <param name="period">Period.</param>
        Statistics GetStatisticForDomain(string domainName, Period period);

        /// <summary>
        /// Gets statistics for sub-domain.
        /// </summary>
        /// <param name="subdomainName">Sub-domain name.</param>
        /// <param name="period">Period.</param>
        Statistics GetStatisticForSubDomain(string subdomainName, Period period);

        /// <summary>
        /// Clears statistics.
        /// </summary>
        void ClearStatistics();

        /// <summary>
        /// Aggregates old statistics.
        /// </summary>
        void AggregateOldStatistics();

        /// <summary>
        /// Gets statistics for dns.
        /// </summary>
        /// <param name="period">Period.</param>
        Statistics GetDnsStatistics(Period period);

        /// <summary>
        /// Updates companies and domains for existing statistics.
        /// </summary>
        void UpdateCompaniesAndDomainsForExistingStatistics();
    }
}
