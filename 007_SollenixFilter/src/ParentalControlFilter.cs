using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Threading;
using Sollenix.Commons.Windows;
using Localization = Sollenix.Commons.Culture.Localization;
using Sollenix.Domain.ParentalControl;
using Sollenix.Filter.Http;
using Sollenix.Filter.ParentalControl;
using Sollenix.Http;
using Sollenix.Http.Protocol;
using Resources = Sollenix.Filter.Properties.Resources;
using HttpMimeUtils = Sollenix.Http.HttpMimeUtils;

namespace Sollenix.Filter
{
    /// <summary>
    /// Parental control filter
    /// </summary>
    public class ParentalControlFilter
    {
        /// <summary>
        /// Json Configuration format
        /// </summary>
        private const String JSON_CONFIGURATION_FORMAT =
            @"locale: '{0}',
                domain: '{1}',
                reason: '{2}',
                apiUrl: '{3}',
                isPasswordSet : {4}";

        /// <summary>
        /// Parental control api client
        /// </summary>
        private readonly ParentalControlApiClient m_ParentalControlApiClient = new ParentalControlApiClient();

        /// <summary>
        /// VALID_STATUS_CODES
        /// </summary>
        private static readonly List<int> VALID_STATUS_CODES = new List<int> { 200, 206, 301, 302 };

        /// <summary>
        /// WhiteList
        /// </summary>
        private readonly List<String> m_WhiteList = new List<String>();

        /// <summary>
        /// Black list
        /// </summary>
        private readonly List<String> m_BlackList = new List<String>();

        /// <summary>
        /// Enabled user ist
        /// </summary>
        private readonly List<String> m_FilterEnabledForUsers = new List<String>();

        /// <summary>
        /// Static, so every filter instance shares these per-domain locks, which are taken only
        /// around the web lookup.
        /// </summary>
        private static readonly NamedReaderWriterLocker LOCKER = new NamedReaderWriterLocker();

        /// <summary>
        /// Compared with ParentalControlSensitivity.Disabled; at that level no domain lookup is
        /// done at all.
        /// </summary>
        private int m_SelectedSensitivityLevel;

        /// <summary>
        /// Password that lifts a block for the session; null when none is set.
        /// </summary>
        private readonly string m_Password;

        /// <summary>
        /// Takes the service's parental control settings: safe search, executable downloads,
        /// sensitivity, password, the allowed and blocked domains and the managed users.
        /// </summary>
        public ParentalControlFilter(Sollenix.Filter.ParentalControl.ParentalControlConfiguration configuration)
        {
            SafeSearchEnabled = configuration.IsSafeSearchEnabled;
            BlockExecutablesDownload = configuration.IsBlockExecutablesDownloadEnabled;
            SelectedSensitivityLevel = configuration.SensitivityLevel;
            m_Password = configuration.Password;
            IsPasswordSet = !String.IsNullOrEmpty(m_Password);

            AddDomains(ToListedDomains(configuration.Whitelist, true));
            AddDomains(ToListedDomains(configuration.Blacklist, false));

            if (configuration.ManagedUsers != null)
            {
                foreach (var user in configuration.ManagedUsers)
                {
                    EnableForUser(user);
                }
            }
        }

        /// <summary>
        /// Filters the context's request.
        /// </summary>
        public void FilterHttpRequest(FilteringContext filteringContext)
        {
            FilterHttpRequest(filteringContext.Request, filteringContext);
        }

        /// <summary>
        /// Filters the context's response when it is one parental control checks; the blocking page, or null.
        /// </summary>
        public HttpBlockedResponse FilterHttpResponse(FilteringContext filteringContext)
        {
            var request = filteringContext.Request;
            var response = filteringContext.Response;
            if (!ShouldBeChecked(request, response, filteringContext))
            {
                return null;
            }

            filteringContext.IsCheckedByParentalControl = true;
            return FilterHttpResponse(request, response, filteringContext);
        }

        /// <summary>
        /// Answer to the blocking page's password form: with the right password the site's session
        /// cookie lifts the block, otherwise an error.
        /// </summary>
        public HttpBlockedResponse CheckPassword(string url, string password)
        {
            if (!IsPasswordSet || !String.Equals(m_Password, password, StringComparison.Ordinal))
            {
                Logger.Verbose("Parental control password check for {0} failed", url);
                return HttpBlockedResponse.CreateErrorResponse("Wrong password");
            }

            var response = HttpBlockedResponse.CreateResponse(null, true);
            WhitelistCookieManager.SetSessionCookie(new Uri(url).DnsSafeHost, response, WhitelistCookieManager.CookieType.ParentalControl);
            return response;
        }

        private static IEnumerable<ParentalControlListedDomain> ToListedDomains(IEnumerable<string> domains, bool isWhitelisted)
        {
            return domains == null
                ? Enumerable.Empty<ParentalControlListedDomain>()
                : domains.Select(domain => new ParentalControlListedDomain { Domain = domain, IsWhitelisted = isWhitelisted });
        }

        /// <summary>
        /// The request side only rewrites search queries; blocking is decided on the response.
        /// </summary>
        public void FilterHttpRequest(HttpRequest request, FilteringContext filteringContext)
        {
            ModifySearchRequest(request, filteringContext);
        }

        /// <summary>
        /// Filter http response
        /// </summary>
        /// <param name="request">Http request</param>
        /// <param name="response">Http response</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>html if blocked;null otherwise</returns>
        public HttpBlockedResponse FilterHttpResponse(HttpRequest request, HttpResponse response, FilteringContext filteringContext)
        {
            // This check runs before the sensitivity level and the domain lists, so executables
            // are blocked even at Minimum and even on whitelisted domains. Its block page carries
            // only the domain, with no reason.
            if (BlockExecutablesDownload && HttpMimeUtils.IsExecutable(request, response))
            {
                filteringContext.IsExecutableDownloadBlocked = true;
                Logger.Verbose("Request blocked by parental control, prohibited executables");
                filteringContext.IsBlockedByParentalControl = true;
                var result = HttpBlockedResponse.CreateResponse(GetErrorPageHtml(new ParentalControlDomainInfo { Domain = request.RequestUri.DnsSafeHost }));
                result.IsKeepAlive = false;
                return result;
            }

            // At Minimum both the allow and block lists are bypassed as well, since they are
            // consulted only inside GetParentalControlDomainInfo.
            if (m_SelectedSensitivityLevel != (int)ParentalControlSensitivity.Disabled)
            {
                var parentalControlDomainInfo = GetParentalControlDomainInfo(request.RequestUri.DnsSafeHost);
                if (parentalControlDomainInfo.Blocked)
                {
                    Logger.Verbose("Request blocked by parental control, with reason: {0}.", parentalControlDomainInfo.Reason);
                    filteringContext.IsBlockedByParentalControl = true;
                    filteringContext.ParentalControlControlBlockReason = ParentalControlHelper.GetFriendlyReason(parentalControlDomainInfo.Reason);
                    HttpBlockedResponse result;
                    // A blocked image gets a transparent image under the original content type, so
                    // an image slot never receives the HTML block page.
                    if (HttpMimeUtils.IsImage(request, response))
                    {
                        result = new HttpBlockedResponse(200, "OK", response.ContentType, Properties.Resources.transparent);
                    }
                    else
                    {
                        result = HttpBlockedResponse.CreateResponse(GetErrorPageHtml(parentalControlDomainInfo));
                    }

                    result.IsKeepAlive = false;
                    return result;
                }
            }


            return null;
        }

        /// <summary>
        /// Safe search for some engine enabled or not
        /// </summary>
        public bool SafeSearchEnabled { set; get; }

        /// <summary>
        /// True if should be blocked executables downloading
        /// </summary>
        public bool BlockExecutablesDownload { get; set; }

        /// <summary>
        /// Sensitivity level
        /// </summary>
        public int SelectedSensitivityLevel
        {
            get
            {
                return m_SelectedSensitivityLevel;
            }
            set
            {
                // Returns early on an unchanged value so the cache survives. Any real change
                // clears it, because cached verdicts were fetched at the old level.
                if (SelectedSensitivityLevel == value)
                {
                    return;
                }

                m_SelectedSensitivityLevel = value;
                m_ParentalControlApiClient.ClearCache();
            }
        }

        /// <summary>
        /// Parental protection password is set
        /// </summary>
        public bool IsPasswordSet { set; get; }

        /// <summary>
        /// Check http request should be filtered by parental control
        /// </summary>
        /// <param name="request">HttpRequest</param>
        /// <param name="response">Http response</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>Is element or page should be checked</returns>
        public bool ShouldBeChecked(HttpRequest request, HttpResponse response, FilteringContext filteringContext)
        {
            try
            {
                // Request and status checks run first because they are cheap; the user check may
                // resolve the account of the owning process.
                if (!ShouldFilterByRequestParams(request, response) || !ShouldFilterByUserCondition(filteringContext))
                {
                    return false;
                }

                // A request whose Cookie header contains the parental whitelist cookie name passes
                // unchecked.
                if (IsTemporaryException(request))
                {
                    return false;
                }

                // Only HTML marks the context as a filtered page. Executables, images, video and
                // Flash are checked without that flag.
                if (HttpMimeUtils.IsHtml(request, response))
                {
                    filteringContext.IsPageFiltered = true;
                    return true;
                }

                return HttpMimeUtils.IsExecutable(request, response)
                       || HttpMimeUtils.IsImage(request, response)
                       || HttpMimeUtils.IsVideo(request, response)
                       || HttpMimeUtils.IsFlash(request, response);
            }
            catch (Exception ex)
            {
                // On any error the item is left unchecked, because the method falls through to
                // false.
                Logger.Error("Error while checking parental control {0}", ex.FormatException());
            }

            return false;
        }

        /// <summary>
        /// Should check by request or response params
        /// </summary>
        /// <param name="request">Http request</param>
        /// <param name="response">Http response</param>
        /// <returns>should be checked or not</returns>
        private static bool ShouldFilterByRequestParams(HttpRequest request, HttpResponse response)
        {
            // Other methods, such as HEAD or PUT, are never checked.
            if (request.Method != "GET" && request.Method != "POST")
            {
                return false;
            }

            // Passes 200, 206, 301, 302 and every status of 400 or more. Other codes below 400 are
            // skipped; for example, 204 and 304 are not checked, while 404 and 500 are.
            if (!VALID_STATUS_CODES.Contains(response.StatusCode) && response.StatusCode < 400)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Should be check by user conditions
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>should be checked or not</returns>
        private bool ShouldFilterByUserCondition(FilteringContext filteringContext)
        {
            // An empty user list turns filtering off for everyone.
            if (!m_FilterEnabledForUsers.Any())
            {
                return false;
            }

            // A zero process id counts as an enabled user, so such traffic is filtered whenever
            // any user is enabled.
            if (filteringContext.ProcessId == 0)
            {
                return true;
            }

            var processAccountName = WindowsTools.GetUserNameByPid(filteringContext.ProcessId);
            // The account name must match an enabled entry exactly, including case.
            return m_FilterEnabledForUsers.FirstOrDefault((user) => user == processAccountName) != null;
        }

        /// <summary>
        /// Adds domains
        /// </summary>
        /// <param name="domains">Domains for adding</param>
        public void AddDomains(IEnumerable<ParentalControlListedDomain> domains)
        {
            foreach (var parentalControlListedDomain in domains)
            {
                AddDomain(parentalControlListedDomain);
            }
        }

        /// <summary>
        /// Add domain to white or black list
        /// </summary>
        /// <param name="domain">Domain for adding</param>
        public void AddDomain(ParentalControlListedDomain domain)
        {
            // Drops the cached verdict so the next lookup sees the list change. List.Add keeps
            // duplicates, so a domain added twice needs two removals.
            m_ParentalControlApiClient.RemoveFromCache(domain.Domain);
            if (domain.IsWhitelisted)
            {
                m_WhiteList.Add(domain.Domain);
            }
            else
            {
                m_BlackList.Add(domain.Domain);
            }
        }


        /// <summary>
        /// Remove domain from white or black list
        /// </summary>
        /// <param name="domain">Domain for removing</param>
        public void RemoveDomain(ParentalControlListedDomain domain)
        {
            // Removes one occurrence only. The domain is removed from the list matching its
            // IsWhitelisted flag, not from both lists.
            m_ParentalControlApiClient.RemoveFromCache(domain.Domain);
            if (domain.IsWhitelisted)
            {
                m_WhiteList.Remove(domain.Domain);
            }
            else
            {
                m_BlackList.Remove(domain.Domain);
            }
        }

        /// <summary>
        /// Enable parental control item for user
        /// </summary>
        /// <param name="userId">Add user to filtering</param>
        public void EnableForUser(String userId)
        {
            // Duplicates are kept, and DisableForUser removes one occurrence per call.
            m_FilterEnabledForUsers.Add(userId);
        }


        /// <summary>
        /// Disable parental control item for user
        /// </summary>
        /// <param name="userId">Remove user from filtering</param>
        public void DisableForUser(String userId)
        {
            m_FilterEnabledForUsers.Remove(userId);
        }

        /// <summary>
        /// Get parental control domain info for give domain
        /// Check blacklists or getting from the Internet
        /// </summary>
        /// <param name="domain">Domain name for getting from parental control</param>
        /// <returns>Parental control domain info </returns>
        private ParentalControlDomainInfo GetParentalControlDomainInfo(String domain)
        {
            // An unexpired cached verdict wins over both lists. List edits and level changes clear
            // the cache, so stale list results do not linger.
            var parentalControlDomainInfo = m_ParentalControlApiClient.GetFromCache(domain);
            if (parentalControlDomainInfo != null && parentalControlDomainInfo.Expired > DateTime.Now)
            {
                return parentalControlDomainInfo;
            }

            // The whitelist is checked before the blacklist, so a domain matching both is allowed.
            if (CheckWithList(domain, m_WhiteList))
            {
                parentalControlDomainInfo = ParentalControlHelper.CreateWhitelistParentalControlDomainInfo(domain);
                m_ParentalControlApiClient.SetToCahce(domain, parentalControlDomainInfo);
                return parentalControlDomainInfo;
            }

            if (CheckWithList(domain, m_BlackList))
            {
                parentalControlDomainInfo = ParentalControlHelper.CreateBlacklistParentalControlDomainInfo(domain);
                m_ParentalControlApiClient.SetToCahce(domain, parentalControlDomainInfo);
                return parentalControlDomainInfo;
            }

            // Only the web lookup runs under the per-domain write lock. The cache and list checks
            // above take no lock.
            var readerWriterLockSlim = LOCKER.GetLock(domain);
            try
            {
                readerWriterLockSlim.EnterWriteLock();
                parentalControlDomainInfo = m_ParentalControlApiClient.GetFromWeb(domain, SelectedSensitivityLevel);
                m_ParentalControlApiClient.SetToCahce(domain, parentalControlDomainInfo);
                return parentalControlDomainInfo;
            }
            finally
            {
                LOCKER.RemoveLock(domain);
                readerWriterLockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// Checks domain with list
        /// </summary>
        /// <param name="domain">Domain for check</param>
        /// <param name="list">List with domains </param>
        /// <returns>Is domain in list</returns>
        private bool CheckWithList(String domain, List<String> list)
        {
            return !String.IsNullOrEmpty(domain)
                   && list.Count != 0
                   && (list.Any(domain.EndsWith));
        }


        /// <summary>
        /// Is this temporary exception
        /// </summary>
        /// <param name="request">Http request</param>
        /// <returns>Is this temporary exception</returns>
        private bool IsTemporaryException(HttpRequest request)
        {
            // A substring match on the whole Cookie header, so the name counts anywhere in it.
            return StringUtils.Contains(request.Cookie, Constants.WHITELIST_COOKIE_PARENTAL_CONTROL);
        }

        /// <summary>
        /// Modify request for search engines
        /// </summary>
        /// <param name="request">Http request</param>
        /// <param name="filteringContext">Filtering context</param>
        private void ModifySearchRequest(HttpRequest request, FilteringContext filteringContext)
        {
            try
            {
                if (!SafeSearchEnabled)
                {
                    return;
                }

                //unescape '+' characters to detect search params
                var requestUrl = Uri.UnescapeDataString(request.RequestUrl);

                // The first engine whose host pattern and URL pattern both match is rewritten, and
                // the rest are not tried.
                foreach (var engine in SearchEngineSafeQuery.DefaultEngines)
                {
                    //detect search engine by host
                    if (request.Host.Contains(engine.HostPattern)
                        && Regex.IsMatch(requestUrl, engine.Pattern))
                    {
                        SearchEngineSafeQuery.ForceSafeQuery(filteringContext, engine);
                        filteringContext.IsModifiedBySafeSearch = true;
                        Logger.Verbose("Change request for safe searching. From {0} to {1}", requestUrl, request.RawUri);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error while modifying search request {0}.", ex.FormatException());
            }
        }


        /// <summary>
        /// Builds the blocking page from <see cref="Resources"/>
        /// </summary>
        /// <param name="domainInfo">Parental control domain info</param>
        /// <returns>Html of the blocking page</returns>
        private String GetErrorPageHtml(ParentalControlDomainInfo domainInfo)
        {
            // Values are inserted as-is into single-quoted script text. IsPasswordSet is
            // lowercased so it reads as a JavaScript true/false literal.
            var json = String.Format(JSON_CONFIGURATION_FORMAT, Localization.ApplicationLanguage.TwoLetterISOLanguageName, domainInfo.Domain, domainInfo.Reason, Constants.API_URL, IsPasswordSet.ToString().ToLower());
            // The page resource must contain the literal JSON_PLACEHOLDER, or the configuration is
            // silently left out.
            var html = Resources.parental.Replace("JSON_PLACEHOLDER", json);
            return html;
        }
    }
}
