namespace Sollenix.Filter
{
    using System;
    using System.IO;
    using System.Net;

    using Sollenix.Commons.Utils;
    using Sollenix.Filter.Api;
    using Sollenix.Filter.Http;
    using Sollenix.Filter.ParentalControl;
    using Sollenix.Filter.Properties;
    using Sollenix.Filter.Rules;
    using Sollenix.Filter.Safebrowsing;
    using Sollenix.Filter.StealthMode;
    using Sollenix.Filter.WebSocket;
    using Sollenix.Http.Protocol;

    /// <summary>
    /// Http requests filter
    /// </summary>
    public class HttpRequestFilter
    {
        /// <summary>
        /// Api functionality
        /// </summary>
        private readonly BrowserApi m_BrowserApi;

        /// <summary>
        /// Request filter. Could be null - it means it is disabled now
        /// </summary>
        private readonly RequestFilter m_RequestFilter;

        /// <summary>
        /// Safebrowsing filter - can be null if service is not established
        /// </summary>
        private readonly SafebrowsingFilter m_SafebrowsingFilter;

        /// <summary>
        /// ParentalControl filter - can be null if service is not established
        /// </summary>
        private readonly ParentalControlFilter m_ParentalControlFilter;

        /// <summary>
        /// Stealth mode filter
        /// </summary>
        private readonly StealthModeFilter m_StealthModeFilter;

        /// <summary>
        /// Injection manager manages all content insertion
        /// </summary>
        private readonly InjectionManager m_InjectionManager;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="requestFilter">Request filter</param>
        /// <param name="safebrowsingFilter">Safebrowsing filter</param>
        /// <param name="parentalControlFilter">Parental control filter</param>
        /// <param name="stealthModeFilter">Stealth mode filter</param>
        /// <param name="injectionManager">Injection manager</param>
        /// <param name="browserApi">Api functionality</param>
        public HttpRequestFilter(RequestFilter requestFilter, SafebrowsingFilter safebrowsingFilter, ParentalControlFilter parentalControlFilter, StealthModeFilter stealthModeFilter, InjectionManager injectionManager, BrowserApi browserApi)
        {
            this.m_RequestFilter = requestFilter;
            this.m_SafebrowsingFilter = safebrowsingFilter;
            this.m_ParentalControlFilter = parentalControlFilter;
            this.m_StealthModeFilter = stealthModeFilter;
            this.m_InjectionManager = injectionManager;
            this.m_BrowserApi = browserApi;
        }

        /// <summary>
        /// Filter http request
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <param name="outputStream">Output stram - to send buffered data into it</param>
        /// <returns>Blocked response, could be empty meaning that there is not applicable rule</returns>
        public HttpBlockedResponse FilterRequest(FilteringContext filteringContext, Stream outputStream)
        {
            if (this.m_BrowserApi != null)
            {
                if (this.m_BrowserApi.IsBrowserApiUrl(filteringContext.RelativeUri))
                {
                    Logger.Verbose("TCP id={0} Request is to Sollenix WebSocket browser API", filteringContext.Id);
                    return this.ProcessApiRequest(filteringContext, outputStream);
                }

                if (this.m_BrowserApi.IsAjaxApiUrl(filteringContext.RelativeUri))
                {
                    Logger.Verbose("TCP id={0} Request is to Sollenix AJAX browser API", filteringContext.Id);
                    return this.ProcessAjaxApiRequest(filteringContext);
                }
            }

            // First of all we need to check PC
            this.CheckParentalFilter(filteringContext); // This method just "tags" content so we don't need to check its result

            HttpBlockedResponse response = this.FindInjectionContent(filteringContext);
            if (response == null)
            {
                response = this.CheckSubscriptionRequest(filteringContext);
            }

            if (response == null)
            {
                response = this.CheckRequestFilter(filteringContext);
            }

            if (response == null)
            {
                response = this.CheckSafebrowsingFilter(filteringContext);
            }

            if (response == null)
            {
                response = this.CheckStealthModeFilter(filteringContext);
            }

            return response;
        }

        /// <summary>
        /// Filters connections
        /// Searches filter rules to find ones that match current CONNECT http request
        /// </summary>
        /// <param name="id">Connection ID</param>
        /// <param name="remoteEndPoint">Remote host (target host for filtering rule)</param>
        /// <param name="appName">The name of the application making the request</param>
        /// <returns>Matching rule or null</returns>
        public UrlFilterRule FindConnectionProcessingRule(ulong id, IPEndPoint remoteEndPoint, string appName)
        {
            if (this.m_RequestFilter != null)
            {
                return this.m_RequestFilter.FindConnectionProcessingRule(id, remoteEndPoint, appName);
            }

            Logger.Verbose("TCP id={0} Request filter is not enabled, exiting", id);

            // No filter - exiting and returning OK
            return null;
        }

        /// <summary>
        /// Filters connections by TLS server name as well
        /// </summary>
        /// <param name="connectionId">Connection ID</param>
        /// <param name="tlsServerName">TLS server name</param>
        /// <param name="remoteIpEndPoint">Remote host (target host for filtering rule)</param>
        /// <param name="processName">List of processes using this connection</param>
        /// <param name="processId">List of process IDs using this connection</param>
        /// <param name="shouldNotify">Whether to notify event</param>
        /// <returns>True if a non-whitelist rule fired for the TLS server name</returns>
        public bool CheckConnectionTlsServerName(ulong connectionId, string tlsServerName, IPEndPoint remoteIpEndPoint, string processName, uint processId, bool shouldNotify)
        {
            // Filtering by tls server name
            string tlsServerUrl = "https://" + tlsServerName + "/";
            var tlsServerHttpRequest = new HttpRequest("CONNECT", new Uri(tlsServerUrl));
            var tlsServerFilteringContext = new FilteringContext(connectionId, tlsServerHttpRequest, remoteIpEndPoint, processName, tlsServerName)
            {
                ProcessId = (int)processId
            };

            FilteringServiceLocator.FilteringManager.HttpRequestFilter.CheckRequestFilter(tlsServerFilteringContext);

            UrlFilterRule rule = tlsServerFilteringContext.FiredUrlFilterRule;
            bool isWhiteListed = rule != null && !rule.WhiteListRule;

            if (!shouldNotify)
            {
                return isWhiteListed;
            }

            var requestMessage = new RequestFilteredMessage(null, tlsServerFilteringContext, 0, 0, null);
            FilteringServiceLocator.PublishRequestFilteredMessage(requestMessage);

            return isWhiteListed;
        }

        /// <summary>
        /// Processes sollenix API request
        /// </summary>
        /// <param name="filteringContext">Intercepted connection</param>
        /// <param name="outputStream"></param>
        /// <returns>Http response to send to client. "null" if no action should be taken.</returns>
        private HttpBlockedResponse ProcessApiRequest(FilteringContext filteringContext, Stream outputStream)
        {
            if (this.m_BrowserApi == null)
            {
                return HttpBlockedResponse.CreateErrorResponse("Sollenix API is disabled");
            }

            // Received request for the Sollenix browser API, handling...
            var webSocketService = new WebSocketService();
            HttpBlockedResponse response = webSocketService.ProcessConnection(
                filteringContext, 
                outputStream, 
                this.m_BrowserApi.ExecuteApiCommand);

            return response;
        }

        /// <summary>
        /// Processes Ajax API request
        /// </summary>
        /// <param name="filteringContext">filtering context</param>
        /// <returns>http response</returns>
        private HttpBlockedResponse ProcessAjaxApiRequest(FilteringContext filteringContext)
        {
            if (this.m_BrowserApi == null)
            {
                return HttpBlockedResponse.CreateErrorResponse("Sollenix API is disabled");
            }

            // Received request for the Sollenix browser API, handling...
            HttpBlockedResponse response = this.m_BrowserApi.ExecuteAjaxApiCommand(filteringContext);

            // Adding cors requirements so that browser could lock the origin
            AddCorsRequirements(response, filteringContext.Request.Origin);

            Logger.Verbose("TCP id={0} Browser api request has been processed. Returning {1} {2}.", 
                filteringContext.Id, response.StatusCode, response.StatusDescription);

            return response;
        }

        /// <summary>
        /// Added headers to the response so that we could lock the origins of the XHR request that browser send
        /// </summary>
        /// <param name="response">response</param>
        /// <param name="origin">Http http request origin header</param>
        private static void AddCorsRequirements(HttpBlockedResponse response, string origin)
        {
            if (origin != null)
            {
                response.Headers.SetHeader("Access-Control-Allow-Origin", origin);
                response.Headers.SetHeader("Access-Control-Allow-Credentials", "true");
            }
            else
            {
                response.Headers.SetHeader("Access-Control-Allow-Origin", "*");
            }
        }

        /// <summary>
        /// Used to intercept third-party requests to the subscriptions resource while browsing commercial web site.
        /// This resource is used to check subscription state and return the number of days left.
        /// 
        /// Response is always OK, because when active subscriptions requested, they will be refreshed
        /// from the extension.
        /// </summary>
        /// <param name="filteringContext">Intercepted connection</param>
        /// <returns>Empty response</returns>
        private HttpBlockedResponse CheckSubscriptionRequest(FilteringContext filteringContext)
        {
            if (filteringContext.IsThirdParty != true || 
                filteringContext.RequestUri.DnsSafeHost.StartsWith("subscriptions.sollenix.com") == false)
            {
                return null;
            }

            string response = Resources.filter_subscription_intercept_page;
            return HttpBlockedResponse.CreateResponse(response, true);
        }

        /// <summary>
        /// Executes filter rules for get and post requests.
        /// Called by FilterRequest method
        /// </summary>
        /// <param name="filteringContext">Intercepted connection</param>
        /// <returns>Empty response if OK or blocked response</returns>
        private HttpBlockedResponse CheckRequestFilter(FilteringContext filteringContext)
        {
            if (this.m_RequestFilter == null)
            {
                Logger.Verbose("TCP id={0} Request filter is not enabled, exiting", filteringContext.Id);

                // No filter - exiting and returning OK
                return null;
            }

            return this.m_RequestFilter.FilterHttpRequest(filteringContext);
        }

        /// <summary>
        /// Executes safebrowsing filter rules for get and post requests.
        /// Called by FilterRequest method
        /// </summary>
        /// <param name="filteringContext">Intercepted connection</param>
        /// <returns>Empty response if OK or blocked response</returns>
        private HttpBlockedResponse CheckSafebrowsingFilter(FilteringContext filteringContext)
        {
            Logger.Verbose("TCP id={0} Checking safebrowsing filter", filteringContext.Id);

            if (this.m_SafebrowsingFilter == null)
            {
                Logger.Verbose("TCP id={0} Safebrowsing filter is not enabled, exiting", filteringContext.Id);

                // No filter - exiting and returning OK
                return null;
            }

            return this.m_SafebrowsingFilter.FilterHttpRequest(filteringContext);
        }

        /// <summary>
        /// Executes parental control rules for get requests.        
        /// </summary>
        /// <param name="filteringContext">Intercepted connection</param>
        private void CheckParentalFilter(FilteringContext filteringContext)
        {
            if (this.m_ParentalControlFilter == null)
            {
                Logger.Verbose("TCP id={0} Parental filter is not enabled", filteringContext.Id);
                return;
            }

            this.m_ParentalControlFilter.FilterHttpRequest(filteringContext);
        }

        /// <summary>
        /// Executes stealth mode rules for requests
        /// Called by FilterRequest method
        /// </summary>
        /// <param name="filteringContext">Intercepted connection</param>
        /// <returns>Blocked response if request was blocked or null in other case</returns>
        private HttpBlockedResponse CheckStealthModeFilter(FilteringContext filteringContext)
        {
            if (this.m_StealthModeFilter == null)
            {
                return null;
            }

            Logger.Verbose("TCP id={0} Transforming request with Stealth mode filter", filteringContext.Id);

            return this.m_StealthModeFilter.TransformRequest(filteringContext);
        }

        /// <summary>
        /// Finds currently enabled injected content for specified filtering context
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>Injection module</returns>
        private HttpBlockedResponse FindInjectionContent(FilteringContext filteringContext)
        {
            if (this.m_InjectionManager == null)
            {
                Logger.Verbose("TCP id={0} Injection manager is not set, exiting", filteringContext.Id);

                // No injection module - exiting and returning OK
                return null;
            }

            return this.m_InjectionManager.FindInjectionContent(filteringContext);
        }
    }
}
