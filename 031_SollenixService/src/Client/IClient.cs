/*
 * Declares the calls a client of this interface makes, each keyed by an application id except
 * GetFilters and GetGroups; four return nothing and the rest return objects from the imported Dto
 * namespaces.
 */
namespace Sollenix.Service.Client {
    using System.Collections.Generic;

    using Dto;
    using Sollenix.Global.Backend.Dto;

    public interface IClient
    {
        void SendUrlReport(string applicationId, string url, string comment, string type);

        UpdateInfoDto CheckForUpdate(string applicationId, string version, string locale, bool force);

        /// <summary>
        /// The eleven parameters are positional and mix strings with booleans, so callers must keep
        /// this exact order.
        /// </summary>
        ApplicationInfoDto SendStatus(
            string applicationId,
            string appVersion,
            string applicationKey,
            string affiliateId,
            string couponId,
            bool expired,
            string appLocale,
            bool sendAnonymousStatistic,
            string installerProcessChain,
            bool isUsefulAdEnabled,
            bool isParentalControlEnabled);

        /// <summary>
        /// All filter ids go in one call, returning a single FilterVersionList.
        /// </summary>
        FilterVersionList CheckFilterVersion(string applicationId, IEnumerable<int> filterId);

        FilterInfoDto GetFilter(string applicationId, string affiliateId, int filterId);

        FilterListInfoDto GetFilters();

        GroupListInfoDto GetGroups();

        void ResetLicense(string applicationId);

        void Uninstall(string applicationId);

        void SendSupportMessage(string applicationId, string version, string email, string language, string subject, string description, string applicationState, string debugInfo);
    }
}
