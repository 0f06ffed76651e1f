/*
 * Keeps a cached list of browsers and the name of the system default browser. The list is read
 * over IPC for the browsers the windows management service reports, and then split into the
 * default browser and the others. Reload swaps both values under one lock and then raises
 * PropertyChanged. The getters load the data on first use, and hub messages from the service or
 * the UI trigger a fresh read.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Google.Protobuf.Collections;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Events;
using Sollenix.UI.Events;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Windows;
using TinyMessenger;

namespace Sollenix.UI.Service.Impl
{
    /// <summary>
    /// The browsers the browser assistant shows: the service tells each browser's state for the browsers the
    /// windows management service found (GetActualBrowsersList); the system's default browser stands apart.
    /// The list is read on first use and again when the service or the UI reports changed browsers.
    /// </summary>
    public class ClientBrowserService : IClientBrowserService
    {
        private readonly IUiApplicationApiClient m_ApiClient;
        private readonly IClientWindowsManagementService m_WindowsManagementService;
        private readonly ITinyMessengerHub m_Hub;
        /// <summary>
        /// The tokens are kept so that Dispose can end both subscriptions.
        /// </summary>
        private readonly TinyMessageSubscriptionToken m_ServiceBrowsersChangedToken;
        private readonly TinyMessageSubscriptionToken m_ClientBrowsersChangedToken;
        /// <summary>
        /// Guards m_Browsers and m_DefaultBrowserName together, so a reader never pairs one
        /// reload's list with another reload's default name.
        /// </summary>
        private readonly object m_SyncRoot = new object();
        /// <summary>
        /// Null until the first Reload; after that it is never null, because a failed or null read
        /// stores an empty list.
        /// </summary>
        private BrowsersList m_Browsers;
        private string m_DefaultBrowserName;

        public ClientBrowserService(IUiApplicationApiClient apiClient, IClientWindowsManagementService windowsManagementService, ITinyMessengerHub hub)
        {
            m_ApiClient = apiClient;
            m_WindowsManagementService = windowsManagementService;
            m_Hub = hub;
            m_ServiceBrowsersChangedToken = hub.Subscribe<ServiceBrowsersChangedMessage>(message => Reload());
            m_ClientBrowsersChangedToken = hub.Subscribe<ClientBrowsersChangedMessage>(message => Reload());
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc />
        public void Reload()
        {
            BrowsersList browsers;
            // Stays null when either read throws, so after a failure no browser counts as the
            // default.
            string defaultBrowserName = null;
            try
            {
                browsers = m_ApiClient.GetActualBrowsersList(m_WindowsManagementService.Browsers) ?? new BrowsersList();
                defaultBrowserName = BrowserUtils.GetSystemDefaultBrowser();
            }
            catch (Exception ex)
            {
                Logger.Warn("Cannot read the browsers: {0}", ex);
                // Any exception, even one from reading the default browser after the list arrived,
                // throws away the list and leaves it empty.
                browsers = new BrowsersList();
            }

            // The reads run outside the lock, and only the swap of the two fields is locked.
            lock (m_SyncRoot)
            {
                m_Browsers = browsers;
                m_DefaultBrowserName = defaultBrowserName;
            }

            // A null property name tells listeners that every property may have changed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }

        /// <inheritdoc />
        public Browser GetDefaultBrowser()
        {
            LoadIfNeeded();
            lock (m_SyncRoot)
            {
                // Returns null when no name matches. For example, with default "chrome" and a
                // browser named "Chrome", that browser is returned because the comparison ignores
                // case.
                return m_Browsers.Browsers.FirstOrDefault(IsDefault);
            }
        }

        /// <inheritdoc />
        public RepeatedField<Browser> GetOtherBrowsers()
        {
            LoadIfNeeded();
            lock (m_SyncRoot)
            {
                // Builds a new collection on each call, so callers can change it without touching
                // the cache.
                var otherBrowsers = new RepeatedField<Browser>();
                otherBrowsers.AddRange(m_Browsers.Browsers.Where(browser => !IsDefault(browser)));
                return otherBrowsers;
            }
        }

        private void LoadIfNeeded()
        {
            // Reads only while nothing is stored; later calls use the cache until a hub message
            // reloads it.
            if (m_Browsers == null)
            {
                Reload();
            }
        }

        private bool IsDefault(Browser browser)
        {
            // An unknown default name matches nothing, so every browser then lands in
            // GetOtherBrowsers.
            return !string.IsNullOrEmpty(m_DefaultBrowserName) && string.Equals(browser.Name, m_DefaultBrowserName, StringComparison.OrdinalIgnoreCase);
        }

        public void Dispose()
        {
            m_Hub.Unsubscribe<ServiceBrowsersChangedMessage>(m_ServiceBrowsersChangedToken);
            m_Hub.Unsubscribe<ClientBrowsersChangedMessage>(m_ClientBrowsersChangedToken);
        }
    }
}
