using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;
using Sollenix.Http;
using Sollenix.Http.Protocol;

namespace Sollenix.Filter.Http
{
    /// <summary>
    /// Runs the request-side checks in a fixed order: browser API first, then parental control,
    /// then the request filter, and safebrowsing only when nothing earlier blocked.
    /// </summary>
    public class HttpRequestFilter
    {
        private readonly WebFilteringModule m_WebFilteringModule;

        public HttpRequestFilter(WebFilteringModule webFilteringModule)
        {
            m_WebFilteringModule = webFilteringModule;
        }

        /// <summary>
        /// Filters specifid http request
        /// </summary>
        /// <param name="request">Http request to filter</param>
        /// <param name="filteringContext">Filtering context to set parameters</param>
        /// <returns>HttpBlockedResponse if request is blocked, null otherwise</returns>
        public HttpBlockedResponse FilterRequest(HttpRequest request, FilteringContext filteringContext)
        {
            // Browser API URLs are answered locally and skip every filter, so a filter rule can
            // never block the control interface.
            if (m_WebFilteringModule.BrowserApi.IsBrowserApiUrl(request.RelativeUri))
            {
                Logger.Verbose("Request to {0} is to Sollenix browser API", request.RequestUrl);
                return ProcessApiRequest(request);
            }

            // Parental filter has a priority
            CheckParentalFilter(request, filteringContext);
            // Safebrowsing is evaluated only when the request filter returns null, so a request
            // blocked by a rule never costs a safebrowsing lookup.
            return CheckRequestFilter(request, filteringContext) ?? CheckSafebrowsingFilter(request, filteringContext);
        }

        /// <summary>
        /// Checks and process browserApi request
        /// </summary>
        /// <param name="request">Http request</param>
        /// <returns>Http response to browserApi request</returns>
        private HttpBlockedResponse ProcessApiRequest(HttpRequest request)
        {
            // The API answer travels as an HttpBlockedResponse. The log line below assumes
            // ExecuteApiCommand never returns null.
            var blockedResponse = m_WebFilteringModule.BrowserApi.ExecuteApiCommand(request);
            Logger.Verbose("Browser api request {0} has been processed. Returning {1} {2}.", request.RequestUrl, blockedResponse.StatusCode, blockedResponse.StatusDescription);
            return blockedResponse;
        }

        /// <summary>
        /// Filter specified http request
        /// </summary>
        /// <param name="request">Http request</param>
        /// <param name="filteringContext">Filtering context to set parameters</param>
        /// <returns>Http response, if request is blocked, null otherwise</returns>
        private HttpBlockedResponse CheckRequestFilter(HttpRequest request, FilteringContext filteringContext)
        {
            Logger.Verbose("Checking request filter for {0}", request.RequestUrl);
            if (!m_WebFilteringModule.IsRequestFilterEnabled)
            {
                Logger.Verbose("Request filter is not enabled, exiting");
                return null;
            }

            return m_WebFilteringModule.RequestFilter.FilterHttpRequest(request, filteringContext);
        }

        /// <summary>
        /// Filter specified http request with safebrowsing filter
        /// </summary>
        /// <param name="request">Http request</param>
        /// <param name="filteringContext">Filtering context to set parameters</param>
        /// <returns>Http response, if request is blocked, null otherwise</returns>
        private HttpBlockedResponse CheckSafebrowsingFilter(HttpRequest request, FilteringContext filteringContext)
        {
            Logger.Verbose("Checking safebrowsing filter for {0}", request.RequestUrl);
            if (!m_WebFilteringModule.IsSafebrowsingFilterEnabled)
            {
                Logger.Verbose("Safebrowsing filter is not enabled, exiting");
                return null;
            }
            return m_WebFilteringModule.SafebrowsingFilter.FilterHttpRequest(request, filteringContext);
        }

        /// <summary>
        /// Filter specified http request with parental filter
        /// </summary>
        /// <param name="request">Http request</param>
        /// <param name="filteringContext">Filtering context to set parameters</param>
        private void CheckParentalFilter(HttpRequest request, FilteringContext filteringContext)
        {
            // A disabled parental filter leaves filteringContext untouched, so the response side
            // sees no parental decision.
            if (!m_WebFilteringModule.IsParentalFilteringEnabled)
            {
                Logger.Verbose("Parental filter is not enabled, exiting");
                return;
            }

            Logger.Verbose("Checking parental filter for {0}", request.RequestUrl);
            // The return value is not used. Any effect must come through filteringContext.
            m_WebFilteringModule.ParentalControlFilter.FilterHttpRequest(request, filteringContext);
        }
    }
}
