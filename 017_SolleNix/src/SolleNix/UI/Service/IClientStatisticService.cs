using Sollenix.Commons.Model.Statistics;
using Sollenix.Service.Models.Model.Statistics;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Statistics lookups by period; each returns a Statistics instance for one scope.
    /// </summary>
    public interface IClientStatisticService
    {
        /// <summary>
        /// Gets common statistics.
        /// </summary>
        /// <param name="period"> Period. </param>
        /// <returns> Statistics instance. </returns>
        Statistics GetCommonStatistic(Period period);

        /// <summary>
        /// Gets statistics for application.
        /// </summary>
        /// <param name="applicationUid"> Application UID. </param>
        /// <param name="period"> Period. </param>
        /// <returns> Statistics instance. </returns>
        Statistics GetStatisticForApplication(string applicationUid, Period period);

        /// <summary>
        /// Gets statistics for multiapp.
        /// </summary>
        /// <param name="multiApplicationUid"> Application UID. </param>
        /// <param name="period"> Period. </param>
        /// <returns> Statistics instance. </returns>
        Statistics GetStatisticForMultiApplication(string multiApplicationUid, Period period);

        /// <summary>
        /// Gets statistics for company.
        /// </summary>
        /// <param name="companyUid"> Company UID. </param>
        /// <param name="period"> Period. </param>
        /// <returns> Statistics instance. </returns>
        Statistics GetStatisticForCompany(string companyUid, Period period);

        /// <summary>
        /// Gets statistics for domain.
        /// </summary>
        /// <param name="domainName"> Domain name. </param>
        /// <param name="period"> Period. </param>
        /// <returns> Statistics instance. </returns>
        Statistics GetStatisticForDomain(string domainName, Period period);

        /// <summary>
        /// Gets statistics for subdomain.
        /// </summary>
        /// <param name="subdomainName"> Subdomain name. </param>
        /// <param name="period"> Period. </param>
        /// <returns> Statistics instance. </returns>
        Statistics GetStatisticForSubDomain(string subdomainName, Period period);

        /// <summary>
        /// Removes all statistics.
        /// </summary>
        void ClearStatistics();

        /// <summary>
        /// Gets DNS statistics.
        /// </summary>
        Statistics GetDnsStatistics(Period period);
    }
}
