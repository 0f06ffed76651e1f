using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Security.Authentication;
using System.Text;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Rest;
using Sollenix.Service.Dto;
using Sollenix.Service.Misc;

namespace Sollenix.Service.Client
{
    /// <summary>
    /// Service client
    /// </summary>
    public class ServiceClient : RestClient, IClient
    {
        private const string COOKIE = "Cookie";
        private const string SET_COOKIE = "Set-Cookie";
        
        private readonly string urlMethodCheckFilterVersion;
        private readonly string urlMethodCheckForUpdate;
        private readonly string urlMethodGetFilters;
        private readonly string urlMethodGetFilter;
        private readonly string urlMethodGetGroups;
        private readonly string urlMethodResetLicense;
        private readonly string urlMethodSendStatus;
        private readonly string urlMethodSendSupportMessage;
        private readonly string urlMethodSendtUrlReport;
        private readonly string urlMethodUninstall;

        private readonly string key;
        private readonly string encryptionKey;

        /// <summary>
        /// Service client constructor
        /// </summary>
        /// <param name="serviceUrl">Service URL</param>
        /// <param name="key">Key</param>
        /// <param name="encryptionKey">Encryption key</param>
        public ServiceClient(string serviceUrl, string key, string encryptionKey)
        {
            urlMethodCheckFilterVersion = serviceUrl + Api.CheckFilterVersion;
            urlMethodCheckForUpdate = serviceUrl + Api.CheckForUpdate;
            urlMethodGetFilter = serviceUrl + Api.GetFilter;
            urlMethodGetFilters = serviceUrl + Api.GetFilters;
            urlMethodGetGroups = serviceUrl + Api.GetGroups;
            urlMethodResetLicense = serviceUrl + Api.ResetLicense;
            urlMethodSendStatus = serviceUrl + Api.SendStatus;
            urlMethodSendSupportMessage = serviceUrl + Api.SendSupportMessage;
            urlMethodSendtUrlReport = serviceUrl + Api.SendUrlReport;
            urlMethodUninstall = serviceUrl + Api.Uninstall;

            this.key = key;
            this.encryptionKey = encryptionKey;
        }

        /// <summary>
        /// Send report about missed/wrong-detected site
        /// </summary>
        /// <param name="applicationId">Application ID</param>
        /// <param name="url">Site URL</param>
        /// <param name="comment">Comment</param>
        /// <param name="type">Report type (wrong/missed)</param>
        public void SendUrlReport(string applicationId, string url, string comment, string type)
        {
            Post(urlMethodSendtUrlReport, Api.MethodSendUrlReport, applicationId, type, url, comment);
        }

        /// <summary>
        /// Checks for a new version of the application
        /// </summary>
        /// <param name="applicationId">Application identifier</param>
        /// <param name="version">Application version</param>
        /// <param name="appLocale">Application locale</param>
        /// <param name="force">Is it necessarily to check to update checking interval</param>
        /// <returns>New version object or null</returns>
        public UpdateInfoDto CheckForUpdate(string applicationId, string version, string appLocale, bool force)
        {
            return Post<UpdateInfoDto>(urlMethodCheckForUpdate, Api.MethodCheckForUpdate, applicationId, version, appLocale, force ? 1 : 0);
        }

        /// <summary>
        /// Sends application status
        /// </summary>
        /// <param name="applicationId">Application identifier</param>
        /// <param name="appVersion">Application version</param>
        /// <param name="applicationKey">Application key</param>
        /// <param name="affiliateId">Affiliate ID</param>
        /// <param name="couponId">Coupon ID</param>
        /// <param name="expired">Expired (true or false)</param>
        /// <param name="appLocale">Application locale</param>
        /// <param name="sendAnonymousStatistic">Send anonymous statistic</param>
        /// <param name="installerProcessChain">Installer process chain</param>
        /// <param name="isUsefulAdEnabled">Is Useful Ad module enabled</param>
        /// <param name="isParentalControlEnabled">Is Parental Control module enabled</param>
        /// <returns>Filtering rules and subscription information</returns>
        public ApplicationInfoDto SendStatus(string applicationId, string appVersion, string applicationKey, string affiliateId, string couponId, bool expired, string appLocale, bool sendAnonymousStatistic, string installerProcessChain, bool isUsefulAdEnabled, bool isParentalControlEnabled)
        {
            object[] parameters = PrepareParameters(applicationId, appVersion, applicationKey, affiliateId, couponId,
                Utils.MacAddress, Utils.HardwareId, "", expired ? 1 : 0, appLocale,
                CultureInfo.InstalledUICulture, sendAnonymousStatistic ? 1 : 0, installerProcessChain,
                Environment.MachineName, isUsefulAdEnabled ? 1 : 0, isParentalControlEnabled ? 1 : 0);

            string body = string.Format(Api.MethodStatusTemplate, parameters);

            return PostWithEncryption<ApplicationInfoDto>(urlMethodSendStatus, Api.MethodStatus, body);
        }

        /// <summary>
        /// Check filter versions
        /// </summary>
        /// <param name="applicationId">Application identifier</param>
        /// <param name="filters">Filters</param>
        /// <returns>Filter versions</returns>
        public FilterVersionList CheckFilterVersion(string applicationId, IEnumerable<int> filters)
        {
            var urlBuilder = new StringBuilder();
            urlBuilder.AppendFormat("{0}?applicationId={{0}}&filterIds=", applicationId);
            foreach (var filterId in filters)
            {
                urlBuilder.AppendFormat("{0};", filterId);
            }

            return Get<FilterVersionList>(urlMethodCheckFilterVersion, urlBuilder.ToString());
        }

        /// <summary>
        /// Get filter information
        /// </summary>
        /// <param name="applicationId">Application identifier</param>
        /// <param name="affiliateId">Affiliate Id</param>
        /// <param name="filterId">Filter id</param>
        /// <returns>Filter information</returns>
        public FilterInfoDto GetFilter(string applicationId, string affiliateId, int filterId)
        {
            return Get<FilterInfoDto>(urlMethodGetFilter, Api.MethodGetFilterTemplate, applicationId, affiliateId, filterId);
        }

        /// <summary>
        /// Get filter list
        /// </summary>
        /// <returns>Filter list</returns>
        public FilterListInfoDto GetFilters()
        {
            return Get<FilterListInfoDto>(urlMethodGetFilters, null);
        }

        /// <summary>
        /// Get subscription information
        /// </summary>
        /// <returns>Subscription information</returns>
        public GroupListInfoDto GetGroups()
        {
            return Get<GroupListInfoDto>(urlMethodGetGroups, null);
        }

        /// <summary>
        /// Reset License key
        /// </summary>
        /// <param name="applicationId">Application identifier</param>
        public void ResetLicense(string applicationId)
        {
            Post(urlMethodResetLicense, Api.MethodReset, applicationId);
        }

        /// <summary>
        /// Notifies the service about uninstallation
        /// </summary>
        /// <param name="applicationId">Application identifier</param>
        public void Uninstall(string applicationId)
        {
            Post(urlMethodUninstall, Api.MethodUninstall, applicationId);
        }

        /// <summary>
        /// Sends a message to support
        /// </summary>
        /// <param name="applicationId">Application identifier</param>
        /// <param name="version">Application version</param>
        /// <param name="email">Reply e-mail</param>
        /// <param name="language">Language</param>
        /// <param name="subject">Subject</param>
        /// <param name="description">Description</param>
        /// <param name="applicationState">Application state</param>
        /// <param name="debugInfo">Debug information</param>
        public void SendSupportMessage(string applicationId, string version, string email, string language, string subject, string description, string applicationState, string debugInfo)
        {
            Post(urlMethodSendSupportMessage, Api.MethodSendSupportMessage, applicationId, version, email, language, subject, description, applicationState, debugInfo);
        }

        /// <summary>
        /// Performs request just before send.
        /// Can be used for adding common headers or authorization.
        /// Adds a new session token to the headers and to the request context
        /// </summary>
        /// <param name="context">Request context</param>
        /// <param name="request">Web request</param>
        protected override void BeforeRequest(RequestContext context, HttpWebRequest request)
        {
            string session = Guid.NewGuid().ToString("N");

            request.Headers.Add(Api.Session, session);
            context[COOKIE] = session;
            base.BeforeRequest(context, request);
        }

        /// <summary>
        /// Performs actions with the response just after it was received.
        /// Can be used for basic response checking.
        /// Checks that the response signature matches the session token
        /// </summary>
        /// <param name="context">Request context</param>
        /// <param name="response">HTTP response</param>
        protected override void AfterResponse(RequestContext context, HttpWebResponse response)
        {
            var cookies = response.Headers[SET_COOKIE];
            string outgoing = context[COOKIE] as string;

            var expected = StringUtils.GetMd5Hash(outgoing + key);
            if (cookies != expected)
            {
                throw new AuthenticationException("Response authentication failed");
            }

            base.AfterResponse(context, response);
        }

        private string Encrypt(string input)
        {
            return RijndaelCrypt.Encrypt(input, encryptionKey);
        }

        private string Decrypt(string input)
        {
            return RijndaelCrypt.Decrypt(input, encryptionKey);
        }


        private T PostWithEncryption<T>(string url, string method, params object[] parameters) where T : class 
        {
            var preparedParameters = EncryptParameters(parameters);
            string result = Post<string>(url, method, preparedParameters);
            string xmlBody = Decrypt(result);
            return XmlUtils.Deserialize<T>(xmlBody);
        }

        private void PostWithEncryption(string url, string method, params object[] parameters)
        {
            var preparedParameters = EncryptParameters(parameters);
            Post(url, method, preparedParameters);
        }

        private object[] EncryptParameters(params object[] parameters)
        {
            object[] encryptedParameters = new object[parameters.Length];
            for (int z = 0; z < parameters.Length; z++)
            {
                if (parameters[z] == null)
                {
                    continue;
                }

                encryptedParameters[z] = Encrypt(parameters[z].ToString());
            }

            return encryptedParameters ;
        }
    }
}
