using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolleNix.Utils.Base;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Base.Utils;
using Sollenix.CoreApi.Driver;
using TinyMessenger;
using static Sollenix.Core.AGApi.AGCApi;
using Sollenix.Core.Api.Driver;
using Sollenix.Core.Api.ProxyServer;
using Sollenix.Core.Api.ProxyServer.EventArgs;
using Sollenix.Core.ProxyServer;
using Sollenix.DnsApi.Api;
using Sollenix.Commons;
using Sollenix.Commons.Utils;
using Sollenix.Core.Common;
using Sollenix.Global.Model.Enums;
using Sollenix.Network.Messages;
using Sollenix.Service.Applications;
using Sollenix.Service.Filtering;
using Sollenix.Service.Helper;
using Sollenix.Service.Statistic;
using Logger = SolleNix.Utils.Base.Logging.Logger;
using ProcessMetaHelper = SolleNix.Utils.Windows.ProcessMetaHelper;

namespace Sollenix.Service.Core
{
    /// <inheritdoc />
    public class ProxyServerCallbackHandler : IProxyServerCallbackConfiguration
    {
        private readonly object _syncRoot = new object();

        /// <summary>
        /// Tiny messenger hub
        /// </summary>
        private readonly ITinyMessengerHub _hub;

        /// <summary>
        /// Callback to get filtered applications
        /// </summary>
        private readonly Func<List<FilteredApplication>> _getFilteredApplicationsCallback;

        /// <summary>
        /// Current filtering mode
        /// </summary>
        private readonly FilteringMode _filteringMode;

        /// <summary>
        /// The port of the proxy server
        /// </summary>
        private readonly int _proxyPort;

        /// <summary>
        /// The name of proxy client
        /// </summary>
        private readonly string _proxyClientName;

        /// <summary>
        /// DNS API
        /// </summary>
        private readonly IDnsApi _dnsApi;

        /// <summary>
        /// Information about known applications
        /// </summary>
        private readonly IApplicationFactory _applicationFactory;

        /// <summary>
        /// Installed applications
        /// </summary>
        private readonly IApplicationsManagementService _applicationsManagementService;

        private readonly IDriverManagementService _driverManagementService;

        private readonly IProcessPathService _processPathService;

        /// <summary>
        /// Common excluded extensions
        /// </summary>
        private static readonly string[] _commonExcludedExtensions =
        {
            ".ico", ".gif", ".png", ".jpeg", ".jpg", ".js", ".css", ".zip", ".bmp", ".svg"
        };

        // Removed HTML elements stored by session id and request id
        private readonly Dictionary<ulong, Dictionary<ulong, List<HtmlElementRemovedEventArgs>>>
            _lastRemovedElementsCounts = new Dictionary<ulong, Dictionary<ulong, List<HtmlElementRemovedEventArgs>>>();

        // Modified cookies stored by session id and request id
        private readonly Dictionary<ulong, Dictionary<ulong, List<CookieModifiedEventArgs>>>
            _lastCookiesModifiedCounts = new Dictionary<ulong, Dictionary<ulong, List<CookieModifiedEventArgs>>>();

        private readonly ConcurrentDictionary<ulong, string> _appPathBySessionDictionary =
            new ConcurrentDictionary<ulong, string>();

        public ProxyServerCallbackHandler(ITinyMessengerHub hub,
            Func<List<FilteredApplication>> getFilteredApplicationsCallback,
            FilteringMode filteringMode,
            int proxyPort,
            string proxyClientName,
            IDnsApi dnsApi,
            IApplicationFactory applicationFactory,
            IApplicationsManagementService applicationsManagementService,
            IDriverManagementService driverManagementService,
            IProcessPathService processPathService)
        {
            _hub = hub;
            _getFilteredApplicationsCallback = getFilteredApplicationsCallback;
            _filteringMode = filteringMode;
            _proxyPort = proxyPort;
            _proxyClientName = proxyClientName;
            _dnsApi = dnsApi;
            _applicationFactory = applicationFactory;
            _applicationsManagementService = applicationsManagementService;
            _driverManagementService = driverManagementService;
            _processPathService = processPathService;
        }

        /// <inheritdoc />
        public AGFilterAction OnNewConnection(object sender, NewConnectionEventArgs args)
        {
            // Connections of our own proxy client in the selective filtering mode are allowed as is
            if (IsSpecialCase(args))
            {
                Logger.Verbose(StubStrings.ProxyServerCallbackHandler_IgnoreProxy);
                return AGFilterAction.Allow;
            }

            var appPath = GetAppPath(args);

            // Exclude common resources
            foreach (var extension in _commonExcludedExtensions)
                if (appPath.EndsWithIgnoreCase(extension))
                    return AGFilterAction.Pass;

            // Checking if this application should be forced through the proxy
            FilteredApplication filteredApplication = GetFilteredApplicationByAppPath(appPath);

            // Only the first connection of a session records its path, so later connections on the
            // same session keep the first path.
            if (!_appPathBySessionDictionary.ContainsKey(args.SessionId))
            {
                _appPathBySessionDictionary.TryAdd(args.SessionId, appPath);
            }

            // Enabled applications return Pass before the session dictionaries are reset, so
            // removed elements and cookies for their requests are only collected if the session
            // was set up earlier.
            if (filteredApplication != null && filteredApplication.Enabled)
            {
                Logger.Verbose(StubStrings.ProxyServerCallbackHandler_AppSelectedInSettings,
                    filteredApplication.AbsolutePath);
                return AGFilterAction.Pass;
            }

            // Starts empty per-request storage for this session; the element and cookie callbacks
            // drop events for sessions that have no entry here.
            ClearSessionDictionaries(args.SessionId);

            // Checked before the unknown application handling, so this browser is never added as
            // an unknown application.
            if (_driverManagementService.IsTorBrowser(appPath))
            {
                Logger.Verbose(StubStrings.ProxyServerCallbackHandler_IgnoreTorBrowser, appPath);
                return AGFilterAction.Ignore;
            }

            if (filteredApplication == null)
            {
                // Added on a thread pool task so the connection decision does not wait for the
                // application lookup and registration.
                AddUnknownApplication(appPath);
                Logger.Trace("ProxyServerCallbackHandler.OnNewConnection() filtered app {0} is null, action = {1}",
                    appPath, AGFilterAction.Ignore);

                return AGFilterAction.Ignore;
            }

            if (!filteredApplication.HttpsFilteringEnabled)
            {
                Logger.Verbose(
                    StubStrings.ProxyServerCallbackHandler_IgnoreHttpsFilteringDisabled,
                    filteredApplication.AbsolutePath);

                return AGFilterAction.Ignore;
            }

            Logger.Verbose("ProxyServerCallbackHandler.OnNewConnection() appPath = {0} , action = {1}", appPath,
                AGFilterAction.Allow);
            
            return AGFilterAction.Allow;
        }

        /// <summary>
        /// Gets application path
        /// </summary>
        /// <param name="args">Event args used for searching the process path in the new connection cache</param>
        /// <returns></returns>
        internal string GetAppPath(NewConnectionEventArgs args)
        {
            // A zero process id cannot be looked up, so the path reported by the proxy is used as
            // is.
            if (args.ProcessId == 0)
            {
                Logger.Warn(StubStrings.ProxyServerCallbackHandler_ProcessIdIsZero, args.SessionId, args.AppPath);
                return args.AppPath;
            }

            string path = _processPathService.GetPathByPid((int)args.ProcessId);

            // Falls back to the proxy-reported path when the cache has no path for the process.
            if (string.IsNullOrEmpty(path))
            {
                Logger.Warn(StubStrings.ProxyServerCallbackHandler_ProcessIdNotFoundInCache, args.ProcessId,
                    args.SessionId, args.AppPath);
                return args.AppPath;
            }

            return path;
        }
        
        /// <summary>
        /// Resets the stored filtering results of the session
        /// </summary>
        /// <param name="sessionId">Session id</param>
        private void ClearSessionDictionaries(ulong sessionId)
        {
            // Replaces any existing entry, so events collected earlier for this session are
            // discarded.
            lock (_lastRemovedElementsCounts)
            {
                _lastRemovedElementsCounts[sessionId] =
                    new Dictionary<ulong, List<HtmlElementRemovedEventArgs>>();
            }

            lock (_lastCookiesModifiedCounts)
            {
                _lastCookiesModifiedCounts[sessionId] =
                    new Dictionary<ulong, List<CookieModifiedEventArgs>>();
            }
        }
        
        /// <summary>
        /// Add unknown application
        /// </summary>
        /// <param name="appPath">Application path</param>
        private void AddUnknownApplication(string appPath)
        {
            FastThreadPool.SubmitTask(() => TryAddUnknownApplication(appPath));
        }

        /// <summary>
        /// Adds the application if it is not known yet
        /// </summary>
        /// <param name="appPath">Application path</param>
        internal void TryAddUnknownApplication(string appPath)
        {
            try
            {
                // Empty or relative paths and installer paths are skipped, so only rooted
                // non-installer paths get registered.
                if (string.IsNullOrEmpty(appPath))
                {
                    Logger.Trace("appPath is null in NewConnectionEventArgs event args");
                    
                    return;
                }

                if (!Path.IsPathRooted(appPath))
                {
                    Logger.Warn("appPath is not rooted while call AddUnknownApplication(appPath = {0})", appPath);
                    return;
                }

                if (InstallerPathExclusions.IsInstallerPath(appPath))
                {
                    Logger.Verbose("{0} application is installer. Skipping", appPath);
                    return;
                }

                // Skips applications already known, so repeat connections do not add duplicates.
                if (_applicationsManagementService.GetApplication(appPath) != null)
                    return;

                _applicationFactory.AddApplication(appPath, false);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed because this runs on a pool thread with no
                // caller to receive them.
                Logger.Error("ApplicationInfoProvider.AddUnknownApplication(appPath = {0}) Exception {1}", appPath,
                    ex);
            }
        }

        public void OnTlsInfo(object sender, TlsInfoEventArgs args)
        {
            // The path is null when the session was never recorded or already closed; the message
            // is published with null anyway.
            _appPathBySessionDictionary.TryGetValue(args.SessionId, out string appPath);
            var message = new TlsInfoMessage(sender, appPath, args);
            _hub.PublishAsync(message);
        }

        public void OnBeforeRequest(object sender, BeforeRequestEventArgs args)
        {
        }

        public void OnHtmlElementRemoved(object sender, HtmlElementRemovedEventArgs args)
        {
            lock (_lastRemovedElementsCounts)
            {
                // Events for sessions never set up by a new connection, or already closed, are
                // dropped with a warning.
                if (!_lastRemovedElementsCounts.TryGetValue(args.SessionId, out var dictionary) || dictionary == null)
                {
                    Logger.Warn(
                        "ProxyServerCallbackHandler.OnHtmlElementRemoved(): _lastRemovedElementsCounts[{0}] not found",
                        args.SessionId);

                    return;
                }

                // The list for a request is created on its first removed element.
                if (!dictionary.TryGetValue(args.RequestId, out var eventArgs))
                {
                    eventArgs = new List<HtmlElementRemovedEventArgs>();
                    dictionary.Add(args.RequestId, eventArgs);
                }

                eventArgs.Add(args);
            }
        }

        public void OnCookieModified(object sender, CookieModifiedEventArgs args)
        {
            lock (_lastCookiesModifiedCounts)
            {
                if (!_lastCookiesModifiedCounts.TryGetValue(args.SessionId, out var dictionary) || dictionary == null)
                {
                    Logger.Warn(
                        "ProxyServerCallbackHandler.OnCookieModified(): _lastCookiesModifiedCounts[{0}] not found",
                        args.SessionId);

                    return;
                }

                // The list for a request is created on its first modified cookie.
                if (!dictionary.TryGetValue(args.RequestId, out var eventArgs))
                {
                    eventArgs = new List<CookieModifiedEventArgs>();
                    dictionary.Add(args.RequestId, eventArgs);
                }

                eventArgs.Add(args);
            }
        }

        public void OnRequestProcessed(object sender, RequestProcessedEventArgs args)
        {
            List<HtmlElementRemovedEventArgs> removedHtmlElement;
            List<CookieModifiedEventArgs> cookieModified;
            
            lock (_lastRemovedElementsCounts)
            {
                // Either list is null when nothing was recorded for this request.
                removedHtmlElement = GetFilteredList(args, _lastRemovedElementsCounts);
            }

            lock (_lastCookiesModifiedCounts)
            {
                cookieModified = GetFilteredList(args, _lastCookiesModifiedCounts);
            }

            var message =
                new RequestFilteredMessage(this, args, removedHtmlElement, cookieModified);

            // The lists go into the message by reference and are only detached from storage below,
            // not cleared, so the message still holds them after removal.
            _hub.PublishAsync(message);

            // Drops only this request's entry; the session entry stays until the session closes or
            // a new connection resets it.
            RemoveLastFilteringInfoFromStorage(args);
        }

        /// <summary>
        /// Removes all filtering results from storage by the SessionId and those request ids
        /// that are stored for this SessionId
        /// </summary>
        /// <param name="args">Result of request processing in proxy server</param>
        private void RemoveLastFilteringInfoFromStorage(IRequestUnique args)
        {
            lock (_lastRemovedElementsCounts)
            {
                RemoveByArgsInDictionary(args, _lastRemovedElementsCounts);
            }

            lock (_lastCookiesModifiedCounts)
            {
                RemoveByArgsInDictionary(args, _lastCookiesModifiedCounts);
            }
        }

        /// <summary>
        /// Removes all filtering results from storage by <param name="args"/> as an argument of 
        /// <see cref="RequestProcessedEventArgs"/> type
        /// </summary>
        /// <param name="args">Result of request processing in proxy server</param>
        /// <param name="dataStorage">Data storage that is used for removing the filtering results</param>
        /// <typeparam name="T">Any type that contains all necessary info for identifying of specific session and request by SessionId and RequestId</typeparam>
        private static void RemoveByArgsInDictionary<T>(IRequestUnique args,
            Dictionary<ulong, Dictionary<ulong, List<T>>> dataStorage)
            where T : IRequestUnique
        {
            // Missing sessions are ignored, so a request processed after its session closed does
            // nothing here.
            if (!dataStorage.ContainsKey(args.SessionId)) 
                return;
            
            var lastFilteringResultsCounts = dataStorage[args.SessionId];
            lastFilteringResultsCounts.Remove(args.RequestId);
        }

        /// <summary>
        /// Gets filtered list by the SessionId and RequestId from some specific storage that implements the
        /// <see cref="IRequestUnique"/> interface
        /// </summary>
        /// <param name="args">Result of request processing in proxy server</param>
        /// <param name="dataStorage">Data storage that is used for getting the filtering results by SessionId and RequestId</param>
        /// <typeparam name="T">Any type that contains all necessary info for identifying of specific session and request by SessionId and RequestId</typeparam>
        /// <returns>All filtered lists that are stored for this specific SessionId and RequestId</returns>
        private List<T> GetFilteredList<T>(IRequestUnique args, Dictionary<ulong, Dictionary<ulong, List<T>>> dataStorage)
            where T : IRequestUnique
        {
            if (!dataStorage.TryGetValue(args.SessionId, out var lastFilteringResultsCounts) || lastFilteringResultsCounts == null)
            {
                return null;
            }

            return !lastFilteringResultsCounts.TryGetValue(args.RequestId, out var eventArgs) ? null : eventArgs;
        }

        public void OnBrowserApiRequest(object sender, BrowserApiRequestEventArgs args)
        {
            var message = new BrowserApiRequestProcessedMessage(this, args);
            _hub.PublishAsync(message);
        }

        public AGCertificateEventAction OnCertificate(object sender, CertificateEventArgs args)
        {
            _appPathBySessionDictionary.TryGetValue(args.SessionId, out string appPath);
            var message = new CertificateMessage(this, appPath, args);
            _hub.PublishAsync(message);

            // Every certificate is allowed here; the event is only published.
            return AGCertificateEventAction.Allow;
        }

        public void OnSessionClosed(object sender, SessionClosedEventArgs args)
        {
            lock (_lastRemovedElementsCounts)
            {
                _lastRemovedElementsCounts.Remove(args.SessionId);
            }

            lock (_lastCookiesModifiedCounts)
            {
                _lastCookiesModifiedCounts.Remove(args.SessionId);
            }

            // Clears all three per-session stores so session ids that are reused start clean.
            _appPathBySessionDictionary.TryRemove(args.SessionId, out _);
        }

        public void OnDnsMessage(object sender, DnsMessageEventArgs args)
        {
            // Only a proxy server sender can take the response back, so other senders are logged
            // and dropped.
            if (sender is IProxyServer proxyServer == false)
            {
                Logger.Warn(StubStrings.ProxyServerCallbackHandler_DnsMessageSenderIsNull);
                return;
            }
            
            Logger.Trace(StubStrings.ProxyServerCallbackHandler_DnsMessage, args.SessionId);

            // The response is sent back through the same proxy server, tagged with the original
            // session and DNS request ids.
            _dnsApi.CallDnsMessageHandler(args.Data, data => HandleDnsResponse(proxyServer, args, data));
        }

        /// <summary>
        /// Passes the DNS response back to the proxy server
        /// </summary>
        /// <param name="proxyServer">Proxy server that sent the DNS message</param>
        /// <param name="args">DNS message event args</param>
        /// <param name="data">DNS response data</param>
        private void HandleDnsResponse(IProxyServer proxyServer, DnsMessageEventArgs args, byte[] data)
        {
            // A null response means no answer is sent back to the proxy for this request.
            if (data == null)
                return;

            proxyServer.HandleDnsMessage(args.SessionId, args.DnsRequestId, data);
        }

        public void OnHostAddressUpdated(object sender, HostAddressUpdatedEventArgs args)
        {
            var message = new HostAddressUpdatedMessage(args.Host, args.Addresses);
            // Published synchronously, unlike the other events, so subscribers run before this
            // callback returns.
            _hub.Publish(message);
        }

        /// <summary>
        /// Gets filtered application info
        /// This method is thread-safe
        /// </summary>
        /// <param name="appPath">Application path</param>
        /// <returns>application info</returns>
        private FilteredApplication GetFilteredApplicationByAppPath(string appPath)
        {
            // Serializes lookups so the filtered application list and process metadata are read by
            // one connection at a time.
            lock (_syncRoot)
            {
                try
                {
                    if (string.IsNullOrEmpty(appPath))
                        return null;

                    // No process metadata means the file cannot be matched, so the application
                    // counts as not filtered.
                    var processMeta = ProcessUtils.GetProcessMeta(appPath);

                    if (processMeta == null)
                        return null;

                    var filteredApplications = _getFilteredApplicationsCallback();

                    if (filteredApplications == null)
                        return null;

                    // We cannot use raw app path here, because now it could be "C:\Program Data\Opera\launch.exe"
                    // That is a link to opera launcher, that starts user browser.
                    foreach (var filteredApplication in filteredApplications)
                        if ((filteredApplication.AbsolutePath.ContainsIgnoreCase(processMeta.Executable) ||
                             filteredApplication.ExecutableNames?.Any(s => s.EndsWithIgnoreCase(processMeta.Executable)) == true)
                            && ProcessMetaHelper.IsAppProcessMetaDescriptionMatch(
                                processMeta,
                                filteredApplication.FileDescription,
                                strict: true)
                            && ProcessMetaHelper.IsAppProcessMetaPathMatch(
                                processMeta,
                                filteredApplication.AbsolutePath,
                                ignoreFileNameInPath: false))
                            return filteredApplication;

                    return null;
                }
                catch (Exception ex)
                {
                    // Any failure counts as not filtered, which leads the connection to be ignored
                    // and the application to be added as unknown.
                    Logger.QuietWarn(ex, "WindowsDriverHelper.GetFilteredApplicationByAppPath({0}) Exception {1}", appPath);
                    return null;
                }
            }
        }
        
        /// <summary>
        /// Checks whether the connection is made by our own proxy client in the selective filtering mode
        /// </summary>
        private bool IsSpecialCase(NewConnectionEventArgs args)
        {
            // Needs an exact, case-sensitive name match, the selective mode flag set, and a
            // nonzero proxy port.
            return args.AppPath == _proxyClientName &&
                   (_filteringMode & FilteringMode.Selective) == FilteringMode.Selective &&
                   _proxyPort != 0;
        }
    }
}
