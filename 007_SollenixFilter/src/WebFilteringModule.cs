/*
 * Holds the browser api and the request, safebrowsing and parental control filters together with
 * their on/off switches, all read and written under one lock so a filter or flag can be replaced
 * on one thread while others read it. Each Is...Enabled getter combines its switch with the
 * presence of its filter, so enabling a feature before its filter is assigned still reads as
 * disabled. The browser api is created once in the constructor and has no public setter.
 */
using Sollenix.Filter.Assistant;
using Sollenix.Filter.ParentalControl;
using Sollenix.Filter.Properties;
using Sollenix.Filter.Userscripts;

namespace Sollenix.Filter
{
    public class WebFilteringModule
    {
        private bool m_IsRequestFilterEnabled;
        private bool m_IsSafebrowsingFilterEnabled;
        private bool m_IsParentalFilterEnabled;

        private RequestFilter m_RequestFilter;
        private SafebrowsingFilter m_SafebrowsingFilter;
        private ParentalControlFilter m_ParentalControlFilter;

        /// <summary>
        /// Single lock shared by all six filter and flag properties; each get or set takes it on
        /// its own.
        /// </summary>
        private readonly object m_SyncRoot = new object();

        public WebFilteringModule(IBrowserApiService browserApiService, IGmStorage gmStorage)
        {
            // gmStorage may be null; BrowserApi then falls back to a default storage.
            BrowserApi = new BrowserApi(browserApiService, gmStorage);
        }

        public BrowserApi BrowserApi { get; private set; }

        public RequestFilter RequestFilter
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_RequestFilter;
                }
            }
            set
            {
                lock (m_SyncRoot)
                {
                    m_RequestFilter = value;
                }
            }
        }

        public ParentalControlFilter ParentalControlFilter
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_ParentalControlFilter;
                }
            }
            set
            {
                lock (m_SyncRoot)
                {
                    m_ParentalControlFilter = value;
                }
            }
        }

        public SafebrowsingFilter SafebrowsingFilter
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_SafebrowsingFilter;
                }
            }
            set
            {
                lock (m_SyncRoot)
                {
                    m_SafebrowsingFilter = value;
                }
            }
        }

        public bool IsRequestFilterEnabled
        {
            get
            {
                lock (m_SyncRoot)
                {
                    // Example: with the flag set to true but no filter yet, this returns false;
                    // once a filter is assigned it returns true without setting the flag again.
                    return m_IsRequestFilterEnabled && (m_RequestFilter != null);
                }
            }
            set
            {
                lock (m_SyncRoot)
                {
                    m_IsRequestFilterEnabled = value;
                }
            }
        }

        public bool IsSafebrowsingFilterEnabled
        {
            get
            {
                lock (m_SyncRoot)
                {
                    // Same rule as IsRequestFilterEnabled: the switch counts only while a
                    // SafebrowsingFilter is assigned.
                    return m_IsSafebrowsingFilterEnabled && (m_SafebrowsingFilter != null);
                }
            }
            set
            {
                lock (m_SyncRoot)
                {
                    m_IsSafebrowsingFilterEnabled = value;
                }
            }
        }

        public bool IsParentalFilteringEnabled
        {
            get
            {
                lock (m_SyncRoot)
                {
                    // Same rule again: the switch counts only while a ParentalControlFilter is
                    // assigned.
                    return m_IsParentalFilterEnabled && (m_ParentalControlFilter != null);
                }
            }
            set
            {
                lock (m_SyncRoot)
                {
                    m_IsParentalFilterEnabled = value;
                }
            }
        }

        public string ErrorPage
        {
            // The page text comes from the project's resources, not from instance state, so it
            // needs no lock.
            get { return Resources.error_page; }
        }
    }
}
