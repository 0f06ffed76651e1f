using System.Collections.Generic;
using Sollenix.Commons.Model.Statistics;
using Sollenix.Service.Statistic.Entities;
using System;

namespace Sollenix.Service.Statistic
{
    /// <summary>
    /// StatisticsPreferencesService interface.
    /// </summary>
    public interface IStatisticsPreferencesService : IDisposable
    {
        /// <summary>
        /// Gets or sets is aggregation in progress property.
        /// </summary>
        bool IsAggregationInProgress { get; set; }

        /// <summary>
        /// Gets statistics older than provided period.
        /// </summary>
        /// <param name="period">Period.</param>
        List<StatisticEntity> GetStatisticsOlderThan(TimeSpan period);

        /// <summary>
        /// Gets statistics for specified application on specified date.
        /// </summary>
        /// <param name="applicationUid">Application uid.</param>
        /// <param name="dateTime">Date time.</param>
        List<StatisticEntity> GetStatisticsForApplication(string applicationUid, DateTime dateTime);

        /// <summary>
        /// Gets statistics for specified company on specified date.
        /// </summary>
        /// <param name="companyUid">Company uid.</param>
        /// <param name="dateTime">Date time.</param>
        List<StatisticEntity> GetStatisticsForCompany(string companyUid, DateTime dateTime);

        /// <summary>
        /// Gets statistics for specified domain on specified date.
        /// </summary>
        /// <param name="domainName">Domain name.</param>
        /// <param name="dateTime">Date time.</param>
        List<StatisticEntity> GetStatisticsForDomain(string domainName, DateTime dateTime);

        /// <summary>
        /// Gets statistics for specified sub-domain on specified date.
        /// </summary>
        /// <param name="domainName">Sub-domain name.</param>
        /// <param name="dateTime">Date time.</param>
        /// <returns></returns>
        List<StatisticEntity> GetStatisticsForSubDomain(string domainName, DateTime dateTime);

        /// <summary>
        /// Gets statistics up to date.
        /// </summary>
        /// <param name="date">Date.</param>
        List<StatisticEntity> GetStatisticsUpToDate(DateTime date);

        /// <summary>
        /// Saves statistic.
        /// </summary>
        /// <param name="statistic">Statistic.</param>
        void SaveStatistic(StatisticEntity statistic);

        /// <summary>
        /// Saves statistics.
        /// </summary>
        /// <param name="statistics">Statistics.</param>
        void SaveStatistics(ICollection<StatisticEntity> statistics);

        /// <summary>
        /// Replaces statistic.
        /// </summary>
        /// <param name="statistic">Statisitc.</param>
        void ReplaceStatistic(StatisticEntity statistic);

        /// <summary>
        /// Updates companies and domains in statistics.
        /// </summary>
        void UpdateCompaniesAndDomainsForExistingStatistics(StatisticEntity statistic);

        /// <summary>
        /// Deletes statistic.
        /// </summary>
        /// <param name="statistic">Statistic.</param>
        void DeleteStatistic(StatisticEntity statistic);

        /// <summary>
        /// Clears statistics.
        /// </summary>
        void ClearStatistics();

        /// <summary>
        /// Gets dns statistics older than provided period.
        /// </summary>
        /// <param name="period">Period.</param>
        List<StatisticEntity> GetDnsStatisticOlderThan(TimeSpan period);

        /// <summary>
        /// Gets dns statistics up to date.
        /// </summary>
        /// <param name="dateTime">Date.</param>
        List<StatisticEntity> GetDnsStatisticUpToDate(DateTime dateTime);

        /// <summary>
        /// Gets company by name.
        /// </summary>
        /// <param name="companyName">Company name.</param>
        CompanyEntity GetCompany(string companyName);

        /// <summary>
        /// Gets companies.
        /// </summary>
        List<CompanyEntity> GetCompanies();

        /// <summary>
        /// Saves company.
        /// </summary>
        /// <param name="company">Company.</param>
        void SaveCompany(CompanyEntity company);

        /// <summary>
        /// Gets domain by name.
        /// </summary>
        /// <param name="domainName">Domain name.</param>
        DomainEntity GetDomain(string domainName);

        /// <summary>
        /// Gets domains.
        /// </summary>
        List<DomainEntity> GetDomains();

        /// <summary>
        /// Saves domain.
        /// </summary>
        /// <param name="domain">Domain.</param>
        void SaveDomain(DomainEntity domain);

        /// <summary>
        /// Gets start date of statistics collection from repository.
        /// </summary>
        /// <returns>Start date of statistics collection.</returns>
        DateTime GetStatisticCollectionStartDate();

        /// <summary>
        /// Saves start date of statistics collection to repository.
        /// </summary>
        /// <param name="startDate">Start date of statistics collection.</param>
        void SaveStatisticCollectionStartDate(DateTime startDate);
    }
}
