/*
 * Decides whether an HTTP request gets a safebrowsing block page instead of passing through.
 * FilterHttpRequest first lets through any request that carries a whitelist cookie. Otherwise it
 * asks the safebrowsing API to match the request URI against the configured lists. On a match it
 * records the fired list on the filtering context. It then fills a page template with a JSON
 * object of page parameters and localized strings. A null return means the request is allowed.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using Sollenix.Commons.Utils;
using Sollenix.Filter.Api;
using Sollenix.Filter.Http;
using Sollenix.Global.Localization;
using Sollenix.Safebrowsing;
using Newtonsoft.Json;
using Localization = Sollenix.Commons.Culture.Localization;

namespace Sollenix.Filter.Safebrowsing
{
    public class SafebrowsingFilter
    {
        private readonly List<SafebrowsingList> m_LookupLists;
        private readonly SafebrowsingApi m_SafebrowsingApi;
        private readonly Boolean m_SendAnonymousStatistics;

        public SafebrowsingFilter(SafebrowsingApi safebrowsingApi, List<SafebrowsingList> lookupLists, Boolean sendAnonymousStatistics)
        {
            m_SafebrowsingApi = safebrowsingApi;
            m_LookupLists = lookupLists;
            m_SendAnonymousStatistics = sendAnonymousStatistics;
        }

        public HttpBlockedResponse FilterHttpRequest(FilteringContext filteringContext)
        {
            // Any non-null whitelist cookie skips the lookup entirely, so no safebrowsing rule can
            // fire for that request.
            if (filteringContext.WhitelistBrowsingSecurityCookie != null)
            {
                Logger.Verbose("TCP id={0} This is temporary exception, allow request.", filteringContext.Id);
                return null;
            }

            var result = LookupUrl(filteringContext.RequestUri);
            if (result == null)
            {
                Logger.Verbose("TCP id={0} No safebrowsing rule found, exiting", filteringContext.Id);
                return null;
            }

            Logger.Verbose("TCP id={0} Following safebrowsing filter has been fired: {1}", filteringContext.Id, result);
            // The matched list is kept on the context as well as being rendered into the page
            // below.
            filteringContext.FiredSafebrowsingFilter = result;

            var content = CreateBlockedPageContent(filteringContext.RequestUri, result);
            return HttpBlockedResponse.CreateResponse(content, true);
        }

        private SafebrowsingList LookupUrl(Uri lookupUri)
        {
            // With no lookup lists configured, the API is never called and the result is the same
            // null as a miss.
            if (m_LookupLists.Count == 0)
            {
                return null;
            }

            return m_SafebrowsingApi.LookupUrl(lookupUri, m_LookupLists);
        }

        private String CreateBlockedPageContent(Uri requestUri, SafebrowsingList list)
        {
            var url = requestUri.ToString();
            var host = requestUri.Host;

            // Both flags come from case-sensitive substring checks on the list name, so a name
            // like "x-malware-list" gives isMalware true and isPhishing false. A name containing
            // both words sets both flags.
            var malware = list.Name.Contains("malware");
            var phishing = list.Name.Contains("phish");

            var resources = ResourcesUtils.GetLocalizationResources(Properties.Resources.ResourceManager,
                Localization.ApplicationLanguage, "Safebrowsing_", true, true);

            var parameters = new Dictionary<String, Object>
            {
                {"locale", Localization.ApplicationLanguage},
                {"host", host},
                {"url", url},
                {"apiUrl", "/sollenix-ajax-api/api"},
                {"isMalware", malware},
                {"isPhishing", phishing},
                {"sendAnonymousStatistics", m_SendAnonymousStatistics},
                {"leftToken", BrowserApi.LEFT_TOKEN},
                {"rightToken", BrowserApi.RIGHT_TOKEN},
                {"l18n", resources}
            };

            // The dictionary keys become the JSON property names the page template reads, so
            // renaming a key changes what the page sees.
            var json = JsonConvert.SerializeObject(parameters);

            // Every occurrence of the placeholder in the template is replaced with the same
            // serialized JSON.
            var content = Properties.Resources.safebrowsing.Replace("{JSON_PLACEHOLDER}", json);
            return content;
        }
    }
}
