/*
 * Decides, per HTTP request, whether a safebrowsing block page should replace the response. A
 * request whose Cookie carries the temporary whitelist marker is let through and flagged on the
 * filtering context. Otherwise the URL is checked by the SafebrowsingApi against the enabled
 * lists, and a match yields a blocked response whose page is the safebrowsing resource with a JSON
 * settings object injected. The enabled-list collection is shared state: EnableSbList and
 * DisableSbList change it, and every later lookup reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons.Culture;
using Sollenix.Commons.Lang;
using Sollenix.Filter.Http;
using Sollenix.Filter.Properties;
using Sollenix.Http.Protocol;
using Sollenix.Safebrowsing;

namespace Sollenix.Filter
{
    /// <summary>
    /// Safebrowsing filter class
    /// </summary>
    public class SafebrowsingFilter
    {
        /// <summary>
        /// Set of currently enabled lists; the constructor stores the caller's List object itself,
        /// so changes made here are visible through that same reference.
        /// </summary>
        private readonly List<SafebrowsingList> m_LookupLists;
        private readonly SafebrowsingApi m_SafebrowsingApi;
        /// <summary>
        /// Read only when a block page is built, so a change affects pages created afterwards.
        /// </summary>
        private bool m_SendAnonymousStatistics;

        /// <summary>
        /// Constructor
        /// </summary>
        public SafebrowsingFilter(SafebrowsingApi safebrowsingApi, List<SafebrowsingList> lookupLists, bool sendAnonymousStatistics)
        {
            m_SafebrowsingApi = safebrowsingApi;
            m_LookupLists = lookupLists;
            m_SendAnonymousStatistics = sendAnonymousStatistics;
        }

        /// <summary>
        /// Send anonymous statistics flag
        /// </summary>
        public bool SendAnonymousStatistics
        {
            get { return m_SendAnonymousStatistics; }
            set { m_SendAnonymousStatistics = value; }
        }

        /// <summary>
        /// Enables one of our lists
        /// </summary>
        /// <param name="listName">List name</param>
        public void EnableSbList(string listName)
        {
            Logger.Verbose("EnableSbList: {0}", listName);
            SafebrowsingList list = SafebrowsingList.GetListByName(listName);
            // Unknown names give no list and are ignored after logging.
            if (list != null)
            {
                EnableSbList(list);
            }
        }

        private void EnableSbList(SafebrowsingList list)
        {
            // The Contains check keeps each list at most once, so enabling an already enabled list
            // changes nothing.
            if (!m_LookupLists.Contains(list))
            {
                m_LookupLists.Add(list);
            }
        }

        /// <summary>
        /// Disables one of our lists
        /// </summary>
        /// <param name="listName">List name</param>
        public void DisableSbList(string listName)
        {
            Logger.Verbose("DisableSbList: {0}", listName);
            SafebrowsingList list = SafebrowsingList.GetListByName(listName);
            if (list != null)
            {
                DisableSbList(list);
            }
        }

        private void DisableSbList(SafebrowsingList list)
        {
            // Removing a list that is not enabled leaves the collection unchanged.
            m_LookupLists.Remove(list);
        }

        /// <summary>
        /// Checks if the specified request should be passed through safebrowsing lookup
        /// </summary>
        /// <param name="request">Http request to check</param>
        /// <param name="filteringContext">Current filtering context</param>
        /// <returns>Returns blocked response if needed</returns>
        public HttpBlockedResponse FilterHttpRequest(HttpRequest request, FilteringContext filteringContext)
        {
            // The exception is checked before any lookup, so a whitelisted request never reaches
            // the SafebrowsingApi and is only marked on the context.
            if (IsTemporaryException(request))
            {
                filteringContext.IsSafebrowsingException = true;

                Logger.Verbose("This is temporary exception, allow request.");
                return null;
            }

            // Null means no enabled list matched this URL.
            SafebrowsingList firedLookupList = LookupUrl(request.RequestUri);
            if (firedLookupList == null)
            {
                Logger.Verbose("No safebrowsing rule found, exiting");
                return null;
            }
            
            Logger.Verbose("Following safebrowsing filter has been fired: {0}", firedLookupList);
            // Records the matching list on the context so later stages can see which filter fired.
            filteringContext.FiredSafebrowsingFilter = firedLookupList;

            return HttpBlockedResponse.CreateResponse(CreateBlockedPageContent(request.RequestUri, firedLookupList), true);
        }

        private SafebrowsingList LookupUrl(Uri lookupUri)
        {
            Logger.Verbose("LookupUrl: {0}", lookupUri);

            // With no enabled lists the SafebrowsingApi call is skipped entirely.
            if (m_LookupLists.Count == 0)
            {
                Logger.Verbose("LookupUrl: url {0} should not be looked up", lookupUri);
                return null;
            }

            return m_SafebrowsingApi.LookupUrl(lookupUri, m_LookupLists);
        }

        private bool IsTemporaryException(HttpRequest request)
        {
            // The marker text is searched for anywhere in the Cookie value, not matched as an
            // exact cookie name.
            return StringUtils.Contains(request.Cookie, "__sollenix_sb_whitelisted");
        }

        private string CreateBlockedPageContent(Uri requestUri, SafebrowsingList list)
        {
            string url = requestUri.ToString();
            string host = requestUri.Host;
            // Both flags come from substrings of the list name, so a name containing neither word
            // sets both to false.
            bool isMalware = list.Name.Contains("malware");
            bool isPhishing = list.Name.Contains("phish");

            JsonBuilder jsonBuilder = new JsonBuilder();
            jsonBuilder.Append("locale", Localization.ApplicationLanguage.TwoLetterISOLanguageName);
            jsonBuilder.Append("host", host);
            jsonBuilder.Append("url", url);
            jsonBuilder.Append("apiUrl", "/sollenix-ajax-api/api");
            jsonBuilder.Append("isMalware", isMalware);
            jsonBuilder.Append("isPhishing", isPhishing);
            jsonBuilder.Append("sendAnonymousStatistics", this.m_SendAnonymousStatistics);
            string json = jsonBuilder.Build();
            // String.Replace substitutes every occurrence of the placeholder in the template with
            // the JSON object.
            string content = Resources.safebrowsing.Replace("{JSON_PLACEHOLDER}", json);

            return content;
        }
    }
}
