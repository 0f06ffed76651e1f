namespace Sollenix.Network.Core
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using Sollenix.Commons.Utils;
    using Sollenix.Commons.Windows;
    using Sollenix.Core;
    using Sollenix.Core.Api.Driver;
    using Sollenix.Core.Api.ProxyServer;
    using Sollenix.Core.Api.ProxyServer.EventArgs;
    using Sollenix.Core.AGApi;
    using static Sollenix.Core.AGApi.AGCApi;
    using Sollenix.Global.Model;
    using Sollenix.Global.Model.Enums;
    using Sollenix.Network.Messages;

    using TinyMessenger;

    using SolleNix.Utils.Collections;
    using SolleNix.Utils.Logging;

    /// <summary>
    /// The SolleNix API callback handler.
    /// </summary>
    public class ProxyServerCallbackHandler : IProxyServerCallbackConfiguration
    {
        #region Fields

        /// <summary>
        /// The get filtered applications callback.
        /// </summary>
        private readonly Func<List<FilteredApplication>> m_GetFilteredApplicationsCallback;

        /// <summary>
        /// The filtering mode.
        /// </summary>
        private readonly FilteringMode m_FilteringMode;

        /// <summary>
        /// The hub.
        /// </summary>
        private readonly ITinyMessengerHub m_Hub;
        
        /// <summary>
        /// The filtered application synchronizing object.
        /// </summary>
        private readonly object m_FilteredApplicationsSync = new object();

        /// <summary>
        /// The proxy port.
        /// </summary>
        private readonly int m_ProxyPort;

        /// <summary>
        /// The proxy client name, which could be adapter name or the process name
        /// </summary>
        private readonly string m_ProxyClientName;

        /// <summary>
        /// The html element removed args storage.
        /// </summary>
        private readonly Dictionary<ulong, List<HtmlElementRemovedEventArgs>> m_HtmlElementRemovedArgsStorage = new Dictionary<ulong, List<HtmlElementRemovedEventArgs>>();

        /// <summary>
        /// The cookie modified args storage.
        /// </summary>
        private readonly Dictionary<ulong, List<CookieModifiedEventArgs>> m_CookieModifiedArgsStorage = new Dictionary<ulong, List<CookieModifiedEventArgs>>();

        /// <summary>
        /// The filtered application paths.
        /// </summary>
        private readonly ConcurrentDictionary<ulong, string> m_FilteredApplicationPaths = new ConcurrentDictionary<ulong, string>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProxyServerCallbackHandler"/> class.
        /// </summary>
        /// <param name="hub">
        /// The hub.
        /// </param>
        /// <param name="getFilteredApplicationsCallback">
        /// The get filtered applications callback.
        /// </param>
        /// <param name="filteringMode">
        /// The filtering mode.
        /// </param>
        /// <param name="proxyPort">
        /// The proxy port.
        /// </param>
        /// <param name="proxyClientName">
        /// The proxy client name.
        /// </param>
        public ProxyServerCallbackHandler(ITinyMessengerHub hub, Func<List<FilteredApplication>> getFilteredApplicationsCallback, FilteringMode filteringMode, int proxyPort, string proxyClientName)
        {
            m_Hub = hub;
            m_GetFilteredApplicationsCallback = getFilteredApplicationsCallback;
            m_FilteringMode = filteringMode;
            m_ProxyPort = proxyPort;
            m_ProxyClientName = proxyClientName;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Checks if the event arguments of the <see cref="IProxyServerCallbackConfiguration.OnNewConnection"/> method
        /// are related to the connection from the remote proxy.
        /// Remote proxy can send connections to the system proxy or local client proxy (if they are installed).
        /// So, if we process connections from <see cref="IProxyServerCallbackConfiguration.OnNewConnection"/> and they are from remote proxy than we should always filter it.
        /// Otherwise we'll get cycle on applying browser settings.
        /// Remote connection from proxy client should be filtered always and the verbose message should be added to the logger.
        /// </summary>
        /// <param name="args">
        /// The event arguments of the <see cref="IProxyServerCallbackConfiguration.OnNewConnection"/> method.
        /// </param>
        /// <returns>
        /// True if connection from remote proxy, otherwise false.
        /// </returns>
        private bool IsProxyRemoteConnection(NewConnectionEventArgs args)
        {
            return
                // Firstly check the application name which is the proxy adapter name or process name.
                args.AppPath == m_ProxyClientName

                // Then check, that filtering mode supports at least client proxy mode
                && (m_FilteringMode & FilteringMode.EnableProxyClient) == FilteringMode.EnableProxyClient

                // And the last, but not the least check, that the port is specified
                && m_ProxyPort != 0;
        }

        #region Implementation of IProxyServerCallbackConfiguration

        /// <summary>
        /// The on new connection.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        /// <returns>
        /// The SolleNix API filter action.
        /// </returns>
        public AGFilterAction OnNewConnection(object sender, NewConnectionEventArgs args)
        {
            // The remote proxy check comes first: such connections are always filtered and never
            // reach the application lookup, the path map or the per-session storage.
            if (IsProxyRemoteConnection(args))
            {
                Logger.Verbose("A connection from remote proxy client detected, filter it.");
                return AGFilterAction.Filter;
            }

            var filteredApplication = this.FindFilteredApplication(args.AppPath);
            // The path is recorded for every non-remote session, even when the application is
            // unknown or detached, so OnCertificate can still report a file path for it.
            if (!m_FilteredApplicationPaths.ContainsKey(args.SessionId))
            {
                m_FilteredApplicationPaths.TryAdd(args.SessionId, args.AppPath);
            }

            if (filteredApplication == null)
            {
                Logger.Verbose("Cannot find the filtered application for the process {0}", args.AppPath);
                return AGFilterAction.DetachProcess;
            }

            if (!filteredApplication.AdBlockingEnabled)
            {
                Logger.Verbose("The adblocking for the filtered application (process is {0}) is disabled ", args.AppPath);
                return AGFilterAction.DetachProcess;
            }

            // Storage is created only for sessions that pass both checks above; element and cookie
            // events for detached sessions find no list and are dropped with a warning.
            InitArgsStorage(args.SessionId);

            // This check runs after InitArgsStorage, so a session matched here keeps its storage
            // lists even though its encrypted traffic is not inspected.
            if (DriverWorkaroundUtils.IsTorBrowser(args.AppPath))
            {
                Logger.Verbose("Seems, that application {0} is a tor browser", args.AppPath);
                return AGFilterAction.FilterBindingOnly;
            }

            var result = AGFilterAction.Filter;

            // With HTTPS filtering off, the application's traffic is still filtered but only at
            // the binding level, the same action returned above.
            if (!filteredApplication.HttpsFilteringEnabled)
            {
                result = AGFilterAction.FilterBindingOnly;
            }
            
            return result;
        }

        /// <summary>
        /// The on before request.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        public void OnBeforeRequest(object sender, BeforeRequestEventArgs args)
        {
        }

        /// <summary>
        /// The on HTML element removed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The html element removed event arguments.
        /// </param>
        public void OnHtmlElementRemoved(object sender, HtmlElementRemovedEventArgs args)
        {
            lock (this.m_HtmlElementRemovedArgsStorage)
            {
                List<HtmlElementRemovedEventArgs> storage;
                // A missing or null list means the session was never initialised or is already
                // closed; the event is logged and discarded, not buffered.
                if (!this.m_HtmlElementRemovedArgsStorage.TryGetValue(args.SessionId, out storage) || storage == null)
                {
                    Logger.Warn(
                        "Cannot add html element removed event args for the session {0}, because the storage is not specified", 
                        args.SessionId);
                    return;
                }

                storage.Add(args);
            }
        }

        /// <summary>
        /// The on cookie modified.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The cookie modified event arguments.
        /// </param>
        public void OnCookieModified(object sender, CookieModifiedEventArgs args)
        {
            lock (this.m_CookieModifiedArgsStorage)
            {
                List<CookieModifiedEventArgs> storage;
                if (!this.m_CookieModifiedArgsStorage.TryGetValue(args.SessionId, out storage) || storage == null)
                {
                    Logger.Warn("Cannot add cookie modified event args for the session {0}, because the storage is not specified", args.SessionId);
                    return;
                }

                storage.Add(args);
            }
        }

        /// <summary>
        /// The on request processed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        public void OnRequestProcessed(object sender, RequestProcessedEventArgs args)
        {
            List<HtmlElementRemovedEventArgs> htmlUniqueEventArgs;
            lock (m_HtmlElementRemovedArgsStorage)
            {
                // Each storage is locked separately, so the two lists are not read at one shared
                // instant.
                htmlUniqueEventArgs = GetRequestUniqueEventArgs(args, m_HtmlElementRemovedArgsStorage);
            }

            List<CookieModifiedEventArgs> cookieUniqueEventArgs;
            lock (m_CookieModifiedArgsStorage)
            {
                cookieUniqueEventArgs = GetRequestUniqueEventArgs(args, m_CookieModifiedArgsStorage);
            }

            // Either list may be null when its session has no storage, while an empty list means
            // the session exists but this request had no matching events.
            var message = new RequestFilteredMessage(this, args, htmlUniqueEventArgs, cookieUniqueEventArgs);
            m_Hub.PublishAsync(message);
        }

        /// <summary>
        /// Callers must hold the lock on the storage passed in. The session list is filtered by
        /// request id but left unchanged, so events stay stored until the session closes.
        /// </summary>
        private List<T> GetRequestUniqueEventArgs<T>(IRequestUnique args, Dictionary<ulong, List<T>> storage) where T:IRequestUnique 
        {
            List<T> sesionSpecificStorage;
            if (!storage.TryGetValue(args.SessionId, out sesionSpecificStorage) || sesionSpecificStorage == null)
            {
                return null;
            }

            List<T> result = new List<T>();
            foreach (var htmlElementRemovedEventArg in sesionSpecificStorage)
            {
                if (htmlElementRemovedEventArg.RequestId == args.RequestId)
                {
                    result.Add(htmlElementRemovedEventArg);
                }
            }

            return result;
        }

        /// <summary>
        /// The on browser api request.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        public void OnBrowserApiRequest(object sender, BrowserApiRequestEventArgs args)
        {
            var message = new BrowserApiRequestProcessedMessage(this, args);
            this.m_Hub.PublishAsync(message);
        }

        /// <summary>
        /// The on certificate.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        /// <returns>
        /// The <see cref="AGCertificateEventAction"/>.
        /// </returns>
        public AGCertificateEventAction OnCertificate(object sender, CertificateEventArgs args)
        {
            string filePath;
            // When the session has no recorded path, filePath stays null and the message is
            // published with that null.
            this.m_FilteredApplicationPaths.TryGetValue(args.SessionId, out filePath);
            var message = new CertificateMessage(this, args.Type, args.Domain, filePath);
            this.m_Hub.PublishAsync(message);

            // The certificate notice is published first, and then the same action is returned for
            // every certificate event.
            return AGCertificateEventAction.Error;
        }

        /// <summary>
        /// The on session closed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        public void OnSessionClosed(object sender, SessionClosedEventArgs args)
        {
            // All three per-session stores are cleared, so events that arrive after this point
            // find no storage and are discarded.
            lock (this.m_HtmlElementRemovedArgsStorage)
            {
                this.m_HtmlElementRemovedArgsStorage.Remove(args.SessionId);
            }

            lock (this.m_CookieModifiedArgsStorage)
            {
                this.m_CookieModifiedArgsStorage.Remove(args.SessionId);
            }

            string dummy;
            m_FilteredApplicationPaths.TryRemove(args.SessionId, out dummy);
        }

        /// <summary>
        /// The on host address updated.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        public void OnHostAddressUpdated(object sender, HostAddressUpdateEventArgs args)
        {
            Logger.Info(
                "The addresses for the host {0} have been changed {1}", 
                args.Host, 
                args.Addresses.Aggregate(new StringBuilder(), (sb, address) => sb.AppendLine(address.ToString())).ToString());
        }

        #endregion

        /// <summary>
        /// The find filtered application.
        /// </summary>
        /// <param name="appPath">
        /// The application executable name .
        /// </param>
        /// <returns>
        /// The <see cref="FilteredApplication"/> instance if it has been found otherwise <code>null</code>.
        /// </returns>
        private FilteredApplication FindFilteredApplication(string appPath)
        {
            lock (m_FilteredApplicationsSync)
            {
                try
                {
                    // A null or empty path matches nothing; the connection is then detached by the
                    // caller.
                    if (string.IsNullOrEmpty(appPath))
                    {
                        return null;
                    }

                    var processMeta = ProcessUtils.GetProcessMeta(appPath);
                    if (processMeta == null)
                    {
                        return null;
                    }

                    // The application list is read again on every new connection, so changes to it
                    // apply to later connections without rebuilding this handler.
                    var applications = m_GetFilteredApplicationsCallback();
                    if (applications == null)
                    {
                        return null;
                    }

                    foreach (var application in applications)
                    {
                        // Applications are checked in list order and the first match wins. A match
                        // needs the executable name, the optional description substring and the
                        // optional path substring to agree.
                        if (application.ExecutableNames.ContainsString(processMeta.Executable, false))
                        {
                            if (string.IsNullOrEmpty(application.FileDescription) ||
                                processMeta.FileDescription.ContainsIgnoreCase(application.FileDescription))
                            {
                                // An empty configured path, or a process whose full path is
                                // unknown, skips the path check, so matching falls back to
                                // executable name and description only.
                                if (string.IsNullOrEmpty(application.AbsolutePath) || string.IsNullOrEmpty(processMeta.FullPath) ||
                                    processMeta.FullPath.ContainsIgnoreCase(application.AbsolutePath))
                                {
                                    return application;
                                }
                            }
                        }
                    }

                    return null;
                }
                catch (Exception ex)
                {
                    Logger.QuietWarn(ex, "Cannot find an application with path {0}", appPath);
                    return null;
                }
            }
        }

        /// <summary>
        /// The init args storage.
        /// </summary>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        private void InitArgsStorage(ulong sessionId)
        {
            // Assigning a fresh list replaces any existing list for a reused session id, dropping
            // events collected before.
            lock (m_HtmlElementRemovedArgsStorage)
            {
                m_HtmlElementRemovedArgsStorage[sessionId] = new List<HtmlElementRemovedEventArgs>();
            }

            lock (m_CookieModifiedArgsStorage)
            {
                m_CookieModifiedArgsStorage[sessionId] = new List<CookieModifiedEventArgs>();
            }
        }

        #endregion
    }
}
