/*
 * Builds and holds the filters that handle HTTP traffic, taking them from a
 * FilteringConfiguration. Configure constructs the stealth mode, request, safebrowsing and
 * parental control filters outside the lock. It then swaps them in under m_SyncRoot, together with
 * the browser API, injection manager and HTTP request and response filters, so each getter returns
 * a reference from one completed Configure call. AddRule and RemoveRule change the current request
 * filter in place. They also stamp the modification time that ShouldSuppressBrowserCache compares
 * against a 20-second window.
 */
using System.Linq;
using Sollenix.Commons.Utils;
using Sollenix.Filter.Api;
using Sollenix.Filter.ParentalControl;
using Sollenix.Filter.Rules;
using Sollenix.Filter.Safebrowsing;
using Sollenix.Filter.StealthMode;
using Sollenix.Filter.Userscripts;

namespace Sollenix.Filter
{
    /// <summary>
    /// Filtering manager. This class is a single point for all filtering and stealth modules.
    /// </summary>
    public class FilteringManager : IFilteringManager
    {
        #region Constructors

        /// <summary>
        /// Starts from an empty configuration, so every filter comes out null: IsEnabled is false,
        /// and AddRule and RemoveRule do nothing until Configure is called with real settings.
        /// </summary>
        public FilteringManager()
        {
            Configure(new FilteringConfiguration());
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Milliseconds. Example: with m_LastModifiedTime at 100000, ShouldSuppressBrowserCache is
        /// true while now is below 120000 and false from then on.
        /// </summary>
        private const long SUPPRESS_CACHE_PERIOD = 20000; // 20 seconds

        private readonly object m_SyncRoot = new object();

        /// <summary>
        /// Both stamps start at construction time, so the browser cache is also suppressed during
        /// the first 20 seconds of the manager's life.
        /// </summary>
        private long m_UserscriptsLastModifiedTime = DateUtils.NowMilliseconds;
        private long m_LastModifiedTime = DateUtils.NowMilliseconds;

        /// <summary>
        /// These fields are replaced together by Configure under m_SyncRoot; the HTTP request and
        /// response filters hold references to the filters built in the same call.
        /// </summary>
        private BrowserApi m_BrowserApi;
        private HttpRequestFilter m_HttpRequestFilter;
        private HttpResponseFilter m_HttpResponseFilter;
        private bool m_IsEnabled;
        private RequestFilter m_RequestFilter;
        private StealthModeFilter m_StealthModeFilter;
        private InjectionManager m_InjectionManager;

        #endregion

        #region Public methods

        /// <summary>
        /// Should suppress browser cache
        /// </summary>
        public bool ShouldSuppressBrowserCache
        {
            get
            {
                long nowTime = DateUtils.NowMilliseconds;

                // Either stamp inside the window is enough, so rule or configuration changes and
                // userscript changes each suppress caching on their own.
                return (nowTime - m_LastModifiedTime < SUPPRESS_CACHE_PERIOD ||
                    nowTime - m_UserscriptsLastModifiedTime < SUPPRESS_CACHE_PERIOD);
            }
        }

        /// <summary>
        /// Inject new configuration from filtering service
        /// This method should be called whenever remote filtering configuration changes
        /// or we have to update current configuration.
        /// </summary>
        /// <param name="filteringConfiguration">Filtering configuration</param>
        public void Configure(FilteringConfiguration filteringConfiguration)
        {
            Logger.Info("Configuring FilteringManager");

            // Each Init method returns null when its part of the configuration is absent. The
            // filters are built before taking the lock, so slow rule loading does not block
            // callers of the locked getters.
            var stealthModeFilter = InitStealthModeFilter(filteringConfiguration);
            Logger.Info("Stealth mode filter initialized.");

            var requestFilter = InitRequestFilter(filteringConfiguration);
            Logger.Info("Request filter initialized.");

            var safebrowsingFilter = InitSafebrowsingFilter(filteringConfiguration);
            Logger.Info("Safebrowsing filter initialized.");

            var parentalControlFilter = InitParentalControlFilter(filteringConfiguration);
            Logger.Info("Parental control filter initialized.");

            var apiTokens = filteringConfiguration.AuthorizedApiTokens;
            // The token stays null when no token map is given or the map has no "Userscripts API"
            // entry; InjectionManager receives it as is.
            string userscriptsToken = null;
            if (apiTokens != null)
                apiTokens.TryGetValue("Userscripts API", out userscriptsToken);
            // The injection manager and userscript API are created even when requestFilter is
            // null.
            var injectionManager = new InjectionManager(requestFilter, filteringConfiguration.GmStorage, userscriptsToken);
            
            var userscriptApi = new UserscriptApi(filteringConfiguration.GmStorage, filteringConfiguration.Userscripts);

            lock (m_SyncRoot)
            {
                // Filtering counts as enabled when any one of the four filters was built; with
                // none built, IsEnabled turns false.
                m_IsEnabled = requestFilter != null || safebrowsingFilter != null || parentalControlFilter != null || stealthModeFilter != null;

                // BrowserApi is built before HttpRequestFilter because the request filter takes
                // this new instance as an argument.
                m_BrowserApi = new BrowserApi(requestFilter, parentalControlFilter, userscriptApi, filteringConfiguration.AuthorizedApiTokens);
                m_RequestFilter = requestFilter;
                m_StealthModeFilter = stealthModeFilter;
                m_InjectionManager = injectionManager;

                m_HttpRequestFilter = new HttpRequestFilter(requestFilter,
                    safebrowsingFilter, parentalControlFilter, stealthModeFilter,
                    injectionManager, m_BrowserApi);

                m_HttpResponseFilter = new HttpResponseFilter(
                    requestFilter, parentalControlFilter, stealthModeFilter);

                // Updating the stamp makes ShouldSuppressBrowserCache return true for the next 20
                // seconds after each reconfiguration.
                m_LastModifiedTime = DateUtils.NowMilliseconds;
            }

            Logger.Info("Filtering manager initialized.");
        }

        public void AddRule(string ruleText, int filterId)
        {
            lock (m_SyncRoot)
            {
                // When no request filter exists, the rule is dropped silently and the modification
                // time is left unchanged.
                if (m_RequestFilter != null)
                {
                    m_RequestFilter.AddRule(ruleText, filterId);
                    m_LastModifiedTime = DateUtils.NowMilliseconds;
                }
            }
        }

        public void RemoveRule(string ruleText)
        {
            lock (m_SyncRoot)
            {
                if (m_RequestFilter != null)
                {
                    // Removal is by rule text alone, unlike AddRule, which also takes the filter
                    // id.
                    m_RequestFilter.RemoveRule(ruleText);
                    m_LastModifiedTime = DateUtils.NowMilliseconds;
                }
            }
        }

        /// <summary>
        /// Last modified time
        /// </summary>
        public long LastModifiedTime
        {
            get
            {
                long value;
                // The read happens under the lock, pairing with the writes in Configure, AddRule
                // and RemoveRule, because a long is not guaranteed to be read atomically on 32-bit
                // runtimes.
                lock (m_SyncRoot)
                {
                    value = m_LastModifiedTime;
                }

                return value;
            }
        }

        /// <summary>
        /// Userscripts last modified time
        /// </summary>
        public long UserscriptsLastModifiedTime
        {
            get
            {
                long value;
                lock (m_SyncRoot)
                {
                    value = m_UserscriptsLastModifiedTime;
                }

                return value;
            }
            set
            {
                // Setting this to the current time starts the same 20-second cache suppression as
                // a rule change.
                lock (m_SyncRoot)
                {
                    m_UserscriptsLastModifiedTime = value;
                }
            }
        }

        /// <summary>
        /// Browser API
        /// </summary>
        public BrowserApi BrowserApi
        {
            get
            {
                BrowserApi value;
                // Returns the instance current at call time; a later Configure replaces the field
                // but not the reference the caller already holds.
                lock (m_SyncRoot)
                {
                    value = m_BrowserApi;
                }

                return value;
            }
        }

        /// <summary>
        /// HTTP request filter
        /// </summary>
        public HttpRequestFilter HttpRequestFilter
        {
            get
            {
                HttpRequestFilter value;
                lock (m_SyncRoot)
                {
                    value = m_HttpRequestFilter;
                }

                return value;
            }
        }

        /// <summary>
        /// HTTP response filter
        /// </summary>
        public HttpResponseFilter HttpResponseFilter
        {
            get
            {
                HttpResponseFilter value;
                lock (m_SyncRoot)
                {
                    value = m_HttpResponseFilter;
                }

                return value;
            }
        }

        /// <summary>
        /// Stealth-mode filter
        /// </summary>
        public StealthModeFilter StealthModeFilter
        {
            get
            {
                StealthModeFilter value;
                lock (m_SyncRoot)
                {
                    value = m_StealthModeFilter;
                }

                return value;
            }
        }

        /// <summary>
        /// Injection manager
        /// </summary>
        public IInjectionManager InjectionManager
        {
            get
            {
                IInjectionManager value;
                lock (m_SyncRoot)
                {
                    value = m_InjectionManager;
                }

                return value;
            }
        }

        /// <summary>
        /// Returns true if filtering is enabled
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                bool value; 
                lock (m_SyncRoot)
                {
                    value = m_IsEnabled;
                }

                return value;
            }
        }
        #endregion

        #region Private methods

        private ParentalControlFilter InitParentalControlFilter(FilteringConfiguration filteringConfiguration)
        {
            // A null parental control section leaves this filter out entirely.
            if (filteringConfiguration.ParentalControlConfiguration == null) return null;

            Logger.Info("Initializing ParentalControlFilter with configuration: {0}", filteringConfiguration.ParentalControlConfiguration);

            var parentalControlFilter = new ParentalControlFilter(
                filteringConfiguration.ParentalControlConfiguration);

            return parentalControlFilter;
        }

        private SafebrowsingFilter InitSafebrowsingFilter(FilteringConfiguration filteringConfiguration)
        {
            // Both the lists and the API client are required; if either is missing, no
            // safebrowsing filter is built.
            if (filteringConfiguration.SafebrowsingLists == null || filteringConfiguration.SafebrowsingApi == null)
                return null;

            var safebrowsingFilter = new SafebrowsingFilter(
                filteringConfiguration.SafebrowsingApi,
                filteringConfiguration.SafebrowsingLists,
                filteringConfiguration.IsAnonymousStatisticEnabled);

            Logger.Info("SafebrowsingFilter initialized with {0} lists", filteringConfiguration.SafebrowsingLists.Count);

            return safebrowsingFilter;
        }

        private RequestFilter InitRequestFilter(FilteringConfiguration filteringConfiguration)
        {
            // A request filter is built when either adblocker rules or userscripts are configured;
            // with only userscripts it holds no rules, just the registered userscripts.
            if (filteringConfiguration.AdBlockerFilters == null && filteringConfiguration.Userscripts == null)
                return null;

            var requestFilter = new RequestFilter();
            AddFilterRules(requestFilter, filteringConfiguration);
            AddUserscripts(requestFilter, filteringConfiguration);

            return requestFilter;
        }

        private StealthModeFilter InitStealthModeFilter(FilteringConfiguration filteringConfiguration)
        {
            if (filteringConfiguration.StealthModeConfiguration == null)
                return null;

            var stealthModeFilter = new StealthModeFilter(filteringConfiguration.StealthModeConfiguration);
            return stealthModeFilter;
        }

        private void AddFilterRules(RequestFilter requestFilter, FilteringConfiguration filteringConfiguration)
        {
            if (filteringConfiguration.AdBlockerFilters == null)
                return;

            // Keys are copied into a list so reordering does not touch the dictionary; for keys
            // enumerated as 0, 3, 5, the load order becomes 3, 5, 0.
            var filterIds = filteringConfiguration.AdBlockerFilters.Keys.ToList();
            if (filterIds.Contains(0))
            {
                // Filter with id 0 is moved to the end of the list so that its rules are added last
                filterIds.Remove(0);
                filterIds.Add(0);
            }

            foreach (int filterId in filterIds)
            {
                // Each id must map to a non-null list, since both the loop and rules.Count
                // dereference it; every rule line is passed along with that id.
                var rules = filteringConfiguration.AdBlockerFilters[filterId];
                foreach (string rule in rules)
                    requestFilter.AddRule(rule, filterId);

                Logger.Info("Loaded {0} rules from filter {1}", rules.Count, filterId);
            }
        }

        private void AddUserscripts(RequestFilter requestFilter, FilteringConfiguration filteringConfiguration)
        {
            if (filteringConfiguration.Userscripts == null)
                return;

            // Userscripts are registered on the request filter's own UserscriptManager, one per
            // entry, in list order.
            foreach (IUserscript userscript in filteringConfiguration.Userscripts)
            {
                requestFilter.UserscriptManager.AddUserscript(userscript);
                Logger.Info("Registered userscript {0}", userscript.Name);
            }
        }

        #endregion
    }
}
