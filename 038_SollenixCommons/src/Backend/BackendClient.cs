/*
 * Builds each backend call from the backend domain and the calling method's name, sends its fields
 * form-encoded through the base client's Get or Post, and reads the answer into the requested DTO
 * type. Boolean fields go out as 1 or 0, and the two status calls share one field layout through
 * PostStatus.
 */
using System;
using System.Collections.Generic;
using Sollenix.Commons.Backend.Dto;
using Sollenix.Commons.Model.Application;
using Sollenix.Commons.Rest;
using Sollenix.Commons.Settings;
using UpdateInfoDto = Sollenix.Global.Backend.Dto.UpdateInfoDto;

namespace Sollenix.Commons.Backend
{
    /// <summary>
    /// The backend client on the REST base: form-encoded requests to the backend (Domains.BackendDomain,
    /// which the developer config can point at another address), XML and JSON answers read into the DTOs.
    /// The backend's method paths and parameter names are not in the first commit: each path is the
    /// method's name and each parameter the DTO member's name.
    /// </summary>
    public class BackendClient : RestClient, IBackendClient
    {
        private static string Url(string method)
        {
            var domain = Domains.BackendDomain;
            var baseUrl = domain.Contains("://") ? domain : "https://" + domain;
            return baseUrl.TrimEnd('/') + "/" + method;
        }

        public void SendUrlReport(string applicationId, string url, string comment, string type)
        {
            // The placeholders are filled in argument order, so the names in the format string and
            // the arguments after it must be kept in step.
            Post(Url(nameof(SendUrlReport)), "applicationId={0}&url={1}&comment={2}&type={3}", applicationId, url, comment, type);
        }

        public UpdateInfoDto CheckForUpdate(string applicationId, string channel, string version, string locale, bool force)
        {
            // force becomes 1 or 0 here, since formatting a bool directly would give True or
            // False.
            return Post<UpdateInfoDto>(Url(nameof(CheckForUpdate)), "applicationId={0}&channel={1}&version={2}&locale={3}&force={4}",
                applicationId, channel, version, locale, force ? 1 : 0);
        }

        public ApplicationStatusDto SendStatus(StatusRequest statusRequest)
        {
            // SendStatus and Activate post identical fields and differ only in the method name,
            // and so only in the URL path.
            return PostStatus(nameof(SendStatus), statusRequest);
        }

        public ApplicationStatusDto Activate(StatusRequest statusRequest)
        {
            return PostStatus(nameof(Activate), statusRequest);
        }

        public List<PushNotificationDto> GetPushNotifications(string applicationId)
        {
            return Get<List<PushNotificationDto>>(Url(nameof(GetPushNotifications)), "applicationId={0}", applicationId);
        }

        public void ResetLicense(string applicationId)
        {
            Post(Url(nameof(ResetLicense)), "applicationId={0}", applicationId);
        }

        public void Uninstall(string applicationId)
        {
            Post(Url(nameof(Uninstall)), "applicationId={0}", applicationId);
        }

        public void SendSupportMessage(SupportInfo supportInfo, string email, string subject, string description)
        {
            // ApplicationId, AppVersion and Language come from supportInfo. GetApplicationState is
            // called anew for each message and fills the applicationState field.
            Post(Url(nameof(SendSupportMessage)), "applicationId={0}&version={1}&email={2}&language={3}&subject={4}&description={5}&applicationState={6}",
                supportInfo.ApplicationId, supportInfo.AppVersion, email, supportInfo.Language, subject, description, supportInfo.GetApplicationState());
        }

        /// <summary>
        /// The client keeps no cache of backend answers, so there is nothing to flush.
        /// </summary>
        public void FlushCache()
        {
        }

        public FiltersMetaDto GetFiltersMeta()
        {
            // An empty format string sends the call with no parameters.
            return Get<FiltersMetaDto>(Url(nameof(GetFiltersMeta)), string.Empty);
        }

        private ApplicationStatusDto PostStatus(string method, StatusRequest request)
        {
            // The thirteen placeholders, 0 to 12, take the request members in order, with the six
            // booleans turned into 1 or 0. A new field needs the next index in both the string and
            // the argument list.
            return Post<ApplicationStatusDto>(Url(method),
                "applicationId={0}&appVersion={1}&licenseKey={2}&affiliateId={3}&couponId={4}&expired={5}&appLocale={6}" +
                "&sendAnonymousStatistics={7}&installerProcessChain={8}&isUsefulAdsEnabled={9}&isParentalControlEnabled={10}" +
                "&isTelemetryEnabled={11}&isProtectionEnabled={12}",
                request.ApplicationId, request.AppVersion, request.LicenseKey, request.AffiliateId, request.CouponId,
                request.Expired ? 1 : 0, request.AppLocale, request.SendAnonymousStatistics ? 1 : 0, request.InstallerProcessChain,
                request.IsUsefulAdsEnabled ? 1 : 0, request.IsParentalControlEnabled ? 1 : 0, request.IsTelemetryEnabled ? 1 : 0,
                request.IsProtectionEnabled ? 1 : 0);
        }
    }
}
