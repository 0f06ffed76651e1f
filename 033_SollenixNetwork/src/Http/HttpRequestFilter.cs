/*
 * Decides, for one intercepted HTTP request, whether the proxy answers it itself instead of
 * forwarding it. Requests for the module's own static resources or browser API are answered
 * locally. Other requests go to the URL request filter and, only if that yields null, to the
 * safebrowsing lookup. A null result lets the request through unchanged, while any
 * HttpBlockedResponse is the reply to send.
 */
using System.Net;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;
using Sollenix.Filter;
using Sollenix.Network.Http.Protocol;

namespace Sollenix.Network.Http
{
    public class HttpRequestFilter
    {
        private readonly WebFilteringModule m_WebFilteringModule;

        public HttpRequestFilter(WebFilteringModule webFilteringModule)
        {
            m_WebFilteringModule = webFilteringModule;
        }

        /// <summary>
        /// Static and API URLs return before any filter runs, so filter rules are never applied to
        /// them.
        /// </summary>
        public HttpBlockedResponse FilterRequest(HttpRequest request, FilteringContext filteringContext)
        {
            if (m_WebFilteringModule.WebResourcesModule.IsStaticResourceUrl(request.RawUri))
            {
                Logger.Verbose("Request to {0} is for static content", request.RequestUrl);
                return ServeStaticContent(request);
            }

            if (m_WebFilteringModule.WebResourcesModule.IsBrowserApiUrl(request.RawUri))
            {
                Logger.Verbose("Request to {0} is to Sollenix browser API", request.RequestUrl);
                return ProcessApiRequest(request);
            }

            return CheckRequestFilter(request, filteringContext) ??
                   CheckSafebrowsingFilter(request, filteringContext);
        }

        private HttpBlockedResponse ServeStaticContent(HttpRequest request)
        {
            var resource = m_WebFilteringModule.WebResourcesModule.StaticResourceManager.GetResourceByUri(request.RequestUri);
            if (resource == null)
            {
                Logger.Verbose("No static content found for {0}, returning 404 Not Found", request.RequestUrl);
                // A URL recognised as static but with no stored resource gets a small 404 HTML
                // page.
                return new HttpBlockedResponse((int)HttpStatusCode.NotFound, "Not Found", "Not found");
            }

            // Any If-Modified-Since value, whatever its date, yields a bodiless 304 carrying the
            // resource's content type and the caching headers.
            if(request.IfModifiedSince != null)
            {
                Logger.Verbose("Browser has cached response, returning 304 Not Modified");
                var rsp = new HttpBlockedResponse((int)HttpStatusCode.NotModified, "Not Modified", null)
                              {
                                  ContentType = resource.ContentType,
                                  IsCacheEnabled = true
                              };
                return rsp;
            }

            Logger.Verbose("Static response for {0} has been found, returning it", request.RequestUrl);
            // Found resources go out as 200 keep-alive with their stored bytes and type, and
            // caching enabled so later loads send If-Modified-Since.
            var response = HttpBlockedResponse.CreateResponse(resource.Data, resource.ContentType);
            response.IsCacheEnabled = true;
            return response;
        }

        private HttpBlockedResponse ProcessApiRequest(HttpRequest request)
        {
            var result = m_WebFilteringModule.WebResourcesModule.BrowserApi.ExecuteApiCommand(request.Parameters);

            // API results carry only a status and headers, so null content gives Content-Length 0.
            // Each returned header overwrites any default of the same name.
            var response = new HttpBlockedResponse(result.StatusCode, result.StatusDescription, null);
            if(result.Headers != null)
            {
                foreach (var header in result.Headers)
                {
                    response.Headers.SetHeader(header.Key, header.Value);
                }
            }
            Logger.Verbose("Browser api request {0} has been processed. Returning {1} {2}.", request.RequestUrl, response.StatusCode, response.StatusDescription);
            return response;
        }

        private HttpBlockedResponse CheckRequestFilter(HttpRequest request, FilteringContext filteringContext)
        {
            Logger.Verbose("Checking request filter for {0}", request.RequestUrl);

            if (!m_WebFilteringModule.IsRequestFilterEnabled)
            {
                Logger.Verbose("Request filter is not enabled, exiting");
                return null;
            }

            UrlFilterRule filterRule = m_WebFilteringModule.RequestFilter.FilterHttpRequest(
                request.RequestUrl, request.Referer, filteringContext);

            if (filterRule == null)
            {
                Logger.Verbose("No url filter rule found, exiting");
                return null;
            }

            // A white-list match ends this check with null, which also lets the request go on to
            // the safebrowsing check in FilterRequest.
            if(filterRule.WhiteListRule)
            {
                Logger.Verbose("White-list filter rule {0} is found for {1}", filterRule.RuleText, request.RequestUrl);
                return null;
            }

            // A blocking rule answers with the close-page HTML when it has BlockPopups, otherwise
            // with an empty 204 so the blocked resource receives no content.
            return filterRule.BlockPopups ? CreateClosePageResponse() : HttpBlockedResponse.CreateEmptyResponse();
        }

        private HttpBlockedResponse CheckSafebrowsingFilter(HttpRequest request, FilteringContext filteringContext)
        {
            Logger.Verbose("Checking safebrowsing filter for {0}", request.RequestUrl);

            if (!m_WebFilteringModule.IsSafebrowsingFilterEnabled)
            {
                Logger.Verbose("Safebrowsing filter is not enabled, exiting");
                return null;
            }

            var safebrowsingRule = m_WebFilteringModule.SafebrowsingFilter.LookupUrl(request.RequestUri, request.Agent.Browser);
            if (safebrowsingRule == null)
            {
                Logger.Verbose("No safebrowsing rule found, exiting");
                return null;
            }

            Logger.Verbose("Following safebrowsing filter has been fired: {0}", safebrowsingRule);

            // The fired rule is stored on the shared context so other code holding that context
            // can see which safebrowsing rule blocked this request.
            filteringContext.FiredSafebrowsingFilter = safebrowsingRule;
            // The block page is a 200 keep-alive HTML response built from the filter's error page
            // for this URL and rule.
            return HttpBlockedResponse.CreateResponse(
                m_WebFilteringModule.SafebrowsingFilter.GetErrorPageHtml(request.RequestUri, safebrowsingRule));
        }

        /// <summary>
        /// Falls back to an empty 204 when the request filter is disabled, otherwise serves the
        /// filter's close-page HTML as a 200.
        /// </summary>
        private HttpBlockedResponse CreateClosePageResponse()
        {
            if (!m_WebFilteringModule.IsRequestFilterEnabled)
            {
                return HttpBlockedResponse.CreateEmptyResponse();
            }
            return HttpBlockedResponse.CreateResponse(m_WebFilteringModule.RequestFilter.ClosePageHtml);
        }
    }
}
