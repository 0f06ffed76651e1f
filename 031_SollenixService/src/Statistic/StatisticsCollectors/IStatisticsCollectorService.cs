using System;
using Sollenix.Service.Statistic.Entities;

namespace Sollenix.Service.Statistic.StatisticsCollectors
{
    /// <summary>
    /// Statistics collector interface
    /// </summary>
    public interface IStatisticsCollectorService
    {
        /// <summary>
        /// Gets or sets start date of the statistics data collection - the date from which we are collecting statistics data
        /// </summary>
        DateTime StatisticsCollectionStartDate { get; set; }

        /// <summary>
        /// Gets company by domain. Looks trough statistics repo to check domain. Saves new company if not exists.
        /// </summary>
        /// <param name="domain">The domain name</param>
        /// <returns>The company that belongs to passed domain.</returns>
        CompanyEntity GetCompanyByHost(string domain);

        /// <summary>
        /// Gets domain entity by host. Domain is second level domain name e.g. google.com, yandex.com.
        /// </summary>
        /// <param name="host">host name</param>
        /// <returns>Domain</returns>
        DomainEntity GetDomainFromHost(string host);
    }
}
