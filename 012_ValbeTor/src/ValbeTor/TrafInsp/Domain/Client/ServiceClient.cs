using System;
using System.Net;
using System.Security.Authentication;

using Sollenix.Commons.Lang;
using Sollenix.Commons.Rest;
using ValbeTor.TrafInsp.Domain.Dto;

namespace ValbeTor.TrafInsp.Domain.Client
{
    /// <summary>
    /// REST client
    /// </summary>
    public class ServiceClient : RestClient, IClient
    {
        /// <summary>
        /// Encryption key
        /// </summary>
        private readonly string encryptionKey;

        /// <summary>
        /// Filter urls
        /// </summary>
        private readonly string filterUrl;
        private readonly string checkFilterVersionUrl;
        private readonly string getFilterUrl;

        /// <summary>
        /// Contract Id
        /// </summary>
        private readonly int contractId;

        /// <summary>
        /// License name
        /// </summary>
        private readonly string licenseName;

        /// <summary>
        /// Days before license expiration
        /// </summary>
        private readonly int daysBeforeExpiration;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceClient"/> class
        /// </summary>
        public ServiceClient(string serviceUrl, string encryptionKey, int contractId, string licenseName, int daysBeforeExpiration)
        {
            this.filterUrl = serviceUrl + "/InspectorService.asmx/GetFilterList";
            this.checkFilterVersionUrl = serviceUrl + "/InspectorService.asmx/CheckFilterListVersion";
            this.getFilterUrl = serviceUrl + "/InspectorService.asmx/GetFilterList2";

            this.encryptionKey = encryptionKey;

            this.contractId = contractId;

            this.licenseName = licenseName;

            this.daysBeforeExpiration = daysBeforeExpiration;
        }

        /// <summary>
        /// Prepares request headers, adding a request token
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="request">Request</param>
        protected override void BeforeRequest(RequestContext context, HttpWebRequest request)
        {
            if (!String.IsNullOrEmpty(this.encryptionKey))
            {
                string token = Guid.NewGuid().ToString("N");
                request.Headers.Add("ahzk", token);
                context["ahzk"] = token;
            }

            base.BeforeRequest(context, request);
        }

        /// <summary>
        /// Checks server response for signature errors
        /// </summary>
        /// <param name="context">Request context</param>
        /// <param name="response">Server response</param>
        protected override void AfterResponse(RequestContext context, HttpWebResponse response)
        {
            string responseSignature = response.Headers["signature"];

            bool checkSignature = !String.IsNullOrEmpty(this.encryptionKey);

            if (checkSignature)
            {
                string token = context["ahzk"] as string;
                string signature = StringUtils.GetMd5Hash(token + this.encryptionKey);

                if (responseSignature != signature)
                {
                    throw new AuthenticationException("Server response signature fail");
                }
            }

            base.AfterResponse(context, response);
        }

        /// <summary>
        /// Gets the list of filters available on service server
        /// </summary>
        /// <returns>List of filters</returns>
        public FilterInfoListDto GetFilters()
        {
            return this.Post<FilterInfoListDto>(this.filterUrl, string.Empty);
        }

        /// <summary>
        /// Checks if the given filter has changes comparing to the cached one 
        /// </summary>
        /// <param name="filterId">Filter id</param>
        /// <returns>Filter version</returns>
        public FilterListVersionDto CheckFilterVersion(long filterId)
        {
            return this.Post<FilterListVersionDto>(this.checkFilterVersionUrl, "filterId={0}&contractId={1}&licenseName={2}&daysBeforeExpiration={3}", filterId, this.contractId, this.licenseName, this.daysBeforeExpiration);
        }

        /// <summary>
        /// Gets the filter info including all rules
        /// </summary>
        /// <param name="filterId">Filter id</param>
        /// <returns>Filter</returns>
        public FilterListDto GetFilter(long filterId)
        {
            return this.Post<FilterListDto>(this.getFilterUrl, "filterId={0}&contractId={1}&licenseName={2}&daysBeforeExpiration={3}", filterId, this.contractId, this.licenseName, this.daysBeforeExpiration);
        }
    }
}
