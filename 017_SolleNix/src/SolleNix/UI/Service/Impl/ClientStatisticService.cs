using Sollenix.Commons.Model.Statistics;
using Sollenix.Ipc.Client;
using Sollenix.Service.Models.Model.Statistics;

namespace Sollenix.UI.Service.Impl
{
    /// <summary>
    ///     Class providing statistics API in UI application.
    /// </summary>
    public class ClientStatisticService : IClientStatisticService
    {
        /// <summary>
        /// Every call is forwarded unchanged through this client, so null arguments, periods and
        /// failures reach the caller exactly as the client returns or throws them.
        /// </summary>
        private readonly IUiApplicationApiClient m_ApiClient;

        /// <summary>
        ///     Class constructor.
        /// </summary>
        public ClientStatisticService(IUiApplicationApiClient apiClient)
        {
            // No null check is made here; a null client only fails on the first statistics call.
            m_ApiClient = apiClient;
        }

        #region Implementation of IClientStatisticService

        /// <summary>
        /// Gets common statistic 
        /// </summary>
        public Statistics GetCommonStatistic(Period period)
        {
            return m_ApiClient.GetCommonStatistic(period);
        }

        /// <summary>
        /// Gets the statistics for the specified application
        /// </summary>
        public Statistics GetStatisticForApplication(string applicationUid, Period period)
        {
            return m_ApiClient.GetStatisticForApplication(applicationUid, period);
        }

        /// <summary>
        /// Gets the statistics for the specified application 
        /// with the same ExePath but different user-ids
        /// </summary>
        public Statistics GetStatisticForMultiApplication(string multiApplicationUid, Period period)
        {
            // The multi-application uid groups entries sharing one ExePath across user ids, unlike
            // the single application uid.
            return m_ApiClient.GetStatisticForMultiApplication(multiApplicationUid, period);
        }

        /// <summary>
        /// Gets the statistics for the specified company
        /// </summary>
        public Statistics GetStatisticForCompany(string companyUid, Period period)
        {
            return m_ApiClient.GetStatisticForCompany(companyUid, period);
        }

        /// <summary>
        /// Gets the statistics for the specified domain
        /// </summary>
        public Statistics GetStatisticForDomain(string domainName, Period period)
        {
            return m_ApiClient.GetStatisticForDomain(domainName, period);
        }

        /// <summary>
        /// Gets the statistics for the specified subdomain
        /// </summary>
        public Statistics GetStatisticForSubDomain(string subdomainName, Period period)
        {
            return m_ApiClient.GetStatisticForSubDomain(subdomainName, period);
        }

        /// <summary>
        /// Clears statistics
        /// </summary>
        public void ClearStatistics()
        {
            // Takes no period, so the clearing is not limited to any one range.
            m_ApiClient.ClearStatistics();
        }

        /// <summary>
        /// Gets DNS statistics
        /// </summary>
        public Statistics GetDnsStatistics(Period period)
        {
            // DNS statistics have their own call rather than reusing the domain lookup.
            return m_ApiClient.GetDnsStatistics(period);
        }

        #endregion
    }
}
