/*
 * Handles the callbacks of a network filtering driver (NFAPI for sockets, PFAPI for protocol
 * filters) and decides, per driver connection id, whether traffic is bypassed, blocked, redirected
 * to the local injection proxy, or filtered. For TCP, tcpConnectRequest runs before the connection
 * exists and can rewrite the driver's connection info. tcpConnected then creates a Connection,
 * stores it in m_ActiveConnections and attaches the proxy, SSL and raw filters. dataPartAvailable
 * rules on each TLS handshake event, dataAvailable passes raw data to the Connection, and
 * tcpClosed removes and disposes it. For UDP, udpCreated and udpPostSend check the owning process,
 * block QUIC and apply the same rules. ApplyConnectionRules caches each decision by id in separate
 * TCP and UDP caches, and PublishConnectionProcessedMessageIfNeeded publishes at most one
 * ConnectionProcessedMessage per tracked TCP connection.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Sollenix.Commons.Network;
using Sollenix.Commons.Windows;
using Sollenix.Commons.Cryptography;
using System.Collections.Concurrent;
using Sollenix.Commons.Collections;
using Sollenix.Commons.Files;
using Sollenix.Commons.Utils;
using Sollenix.Filter;
using Sollenix.Filter.Rules;
using Sollenix.Filter.StealthMode;
using Sollenix.Network.Injection;
using Sollenix.Network.NetFilter;
using Sollenix.Network.ProtocolFilter;
using TinyMessenger;
using Logger = Sollenix.Commons.Utils.Logger;

namespace Sollenix.Network.Filter
{
    /// <summary>
    /// Protocol Filter events handler
    /// </summary>
    public class FilteringHandler : PFEventsDefault
    {
        /// <summary>
        /// Capacity given to both the TCP and the UDP filtering-flag cache constructors below.
        /// </summary>
        private const int CONNECTIONS_STATUS_CACHE_SIZE = 500;

        // Filter flags used for the SSL filter
        private const PF_FilterFlags SSL_FILTER_FLAGS = (PF_FilterFlags)23104;

        /// <summary>
        /// Replaced as a whole reference by UpdateFilteringConfiguration with no lock, so each
        /// callback uses whichever configuration object is current when it reads the field.
        /// </summary>
        private DriverConfiguration m_Configuration;

        /// <summary>
        /// Guards the check-then-add in AddNewEvCertificateExceptionIfNeeded, so concurrent
        /// handshakes to the same EV server record one exception and publish one message.
        /// </summary>
        private readonly object m_EvCertSyncRoot = new object();

        // We use this pid for sockets that we are going to redirect to the proxy
        private readonly uint m_ProxyPid = (uint)Process.GetCurrentProcess().Id;

        // Houses all active connections (keys are driver connection ids)
        private readonly ConcurrentDictionary<ulong, Connection> m_ActiveConnections = new ConcurrentDictionary<ulong, Connection>();

        // Keys are connection ids reported by network driver for TCP connections, values are filtering flags
        private readonly Cache<ulong, ConnectionFilteringFlag> m_TcpConnectionFilteringFlagCache = new Cache<ulong, ConnectionFilteringFlag>(CONNECTIONS_STATUS_CACHE_SIZE);

        // Keys are connection ids reported by network driver for UDP connections, values are filtering flags
        private readonly Cache<ulong, ConnectionFilteringFlag> m_UdpConnectionFilteringFlagCache = new Cache<ulong, ConnectionFilteringFlag>(CONNECTIONS_STATUS_CACHE_SIZE);



        /// <summary>
        /// Creates new instance of FilteringHandler
        /// </summary>
        /// <param name="driverConfiguration">driver configuration to use</param>
        public FilteringHandler(DriverConfiguration driverConfiguration)
        {
            m_Configuration = driverConfiguration;
        }

        /// <summary>
        /// Updates configuration
        /// </summary>
        /// <param name="driverConfiguration">driver configuration to use</param>
        public void UpdateFilteringConfiguration(DriverConfiguration driverConfiguration)
        {
            // Callbacks already running may still hold the previous configuration; the EV database
            // is reloaded right after, so it follows the new IgnoreEvSslCertificates setting.
            m_Configuration = driverConfiguration;
            // Receives the new configuration's IgnoreEvSslCertificates value, which
            // HandleOutgoingSslHandshake and HandleServerCertificate also test before bypassing EV
            // servers.
            SslExceptions.ReloadEvDb(m_Configuration.IgnoreEvSslCertificates);
        }

        /// <summary>
        /// Writes the log to the specified <paramref name="connection"/>.
        /// </summary>
        private void LogCallback(string callback, Connection connection)
        {
            // The level check skips building the formatted message, including the connection's
            // string form, unless verbose logging is on.
            if (Logger.Level == TraceLevel.Verbose)
            {
                Logger.Verbose("{0}: {1} direction={2}", callback, connection, connection.Direction);
            }
        }

        /// <summary>
        /// Writes the log to the specified <paramref name="connectionInfo"/>.
        /// </summary>
        private void LogCallback(string callback, ulong id, NF_TCP_CONN_INFO connectionInfo)
        {
            if (Logger.Level == TraceLevel.Verbose)
            {
                // A throwaway Connection is built only so the Connection formatting can be reused;
                // it is never put into m_ActiveConnections. Because it is costly, it is built only
                // inside the verbose check.
                var tmpConnection = new Connection(id, connectionInfo, m_Configuration);
                LogCallback(callback, tmpConnection);
            }
        }

        /// <summary>
		/// Writes the log error to the specified connection.
		/// </summary>
		private void LogCallbackError(ulong id, string callback, NF_TCP_CONN_INFO connInfo, Exception exception)
        {
            // Called from catch blocks, so address conversion is wrapped in its own try and a
            // conversion failure cannot stop the error line from being written.
            string name = NetworkDriverUtil.GetProcessName(connInfo.processId);

            string addresses;
            try
            {
                // The conversion works on clones of the driver's address arrays, so whatever
                // ConvertAddress does to its input leaves connInfo unchanged.
                var localAddress = NetworkDriverUtil.ConvertAddress((byte[])connInfo.localAddress.Clone());
                var remoteAddress = NetworkDriverUtil.ConvertAddress((byte[])connInfo.remoteAddress.Clone());
                addresses = $"{NetworkDriverUtil.AddressToString(localAddress)}<->{NetworkDriverUtil.AddressToString(remoteAddress)}";
            }
            catch (Exception ex)
            {
                // The failure text takes the place of the address pair, so the error line still
                // names the id, callback and process.
                addresses = $"Cannot get address due to '{ex.GetType().FullName}: {ex.Message}'";
            }


            var builder = new StringBuilder();
            
            // The message is built in three parts: id, callback and process name, then the address
            // pair, then the formatted exception.
            builder.AppendFormat("TCP id={0}: {1} Error while processing connection from process {2}", id, callback, name);
            builder.AppendFormat(" addresses={0}", addresses);
            builder.AppendFormat(" due to {0}", StringUtils.FormatException(exception));

            Logger.Error(builder.ToString());
        }

        /// <summary>
        /// Writes the log to the specified <paramref name="pfObject"/>.
        /// </summary>
        private void LogDataAvailable(string callback, PFObject pfObject, Connection connection)
        {
            if (Logger.Level == TraceLevel.Verbose)
            {
                // Reports the size of the first stream only, or 0 when the object carries no
                // streams.
                ulong bufferSize = pfObject.getStreamCount() > 0 ? pfObject.getStream(0).size() : 0;
                Logger.Verbose("{0}: {1} type={2} size={3} readonly={4}", callback, connection, pfObject.getType(), bufferSize, pfObject.isReadOnly());
            }
        }

        /// <summary>
        /// Writes the log to the specified udp connection.
        /// </summary>
        private void LogUdpCallback(string callback, ulong id, string processName)
        {
            if (Logger.Level == TraceLevel.Verbose)
            {
                Logger.Verbose("{0}: UDP id={1} process={2}", callback, id, processName);
            }
        }


        /// <summary>
        /// Writes the log error to the specified udp connection.
        /// </summary>
        private void LogUdpCallbackError(ulong id, string callback, NF_UDP_CONN_INFO connInfo, Exception exception)
        {
            // Same pattern as the TCP error logger, but only the local address is shown, since
            // NF_UDP_CONN_INFO is used here without a remote address.
            var name = NetworkDriverUtil.GetProcessName(connInfo.processId);

            string localAddressString;
            try
            {
                var localAddress = NetworkDriverUtil.ConvertAddress((byte[])connInfo.localAddress.Clone());
                localAddressString = NetworkDriverUtil.AddressToString(localAddress);
            }
            catch (Exception ex)
            {
                localAddressString = $"Cannot get address due to '{ex.GetType().FullName}: {ex.Message}'";
            }

            var builder = new StringBuilder();

            builder.AppendFormat("UDP id={0}: {1} Error while processing connection from process {2}", id, callback, name);
            builder.AppendFormat(" local address={0}", localAddressString);
            builder.AppendFormat(" due to {0}", StringUtils.FormatException(exception));

            Logger.Error(builder.ToString());
        }

        /// <summary>
        /// Writes the log to the specified udp connection.
        /// </summary>
        private void LogUdpPostSendCallback(string callback, ulong id, string processName, IPEndPoint endPoint)
        {
            if (Logger.Level == TraceLevel.Verbose)
            {
                Logger.Verbose("{0}: UDP id={1} process={2} endpoint={3}", callback, id, processName, endPoint);
            }
        }

        /// <summary>
        /// Disconnects the active connections.
        /// </summary>
        public void DisconnectActiveConnections()
        {
            // Enumerating a ConcurrentDictionary tolerates concurrent changes. DisconnectLocal
            // does not remove entries; removal happens only in tcpClosed, so the logged count
            // still includes connections whose close callback has not yet arrived.
            foreach (var connection in m_ActiveConnections.Values)
            {
                connection.DisconnectLocal();
            }
            Logger.Info("All the connections have been disconnected locally, the current count of active connections is {0}", m_ActiveConnections.Count);
        }

        /// <summary>
        /// Creates new filtering connection
        /// </summary>
        /// <param name="id">Filtering connection id</param>
        /// <param name="pConnInfo">Driver connection info</param>
        /// <returns>New connection</returns>
        private Connection CreateConnection(ulong id, NF_TCP_CONN_INFO pConnInfo)
        {
            // Returns null instead of throwing, and tcpConnected treats a null result as a reason
            // to disable filtering for that id.
            try
            {
                return new Connection(id, pConnInfo, m_Configuration);
            }
            catch (Exception ex)
            {
                Logger.Warn("Cannot create filtering connection with id {0}: {1}", id, ex);
                return null;
            }
        }

        /// <summary>
        /// Attaches the protocol filters for one connection in order: the proxy filter first, then
        /// the SSL filter when the connection allows it. tcpConnected appends the raw filter
        /// afterwards.
        /// </summary>
        private void AddProtocolFilters(Connection connection)
        {
            // Starts from the fixed SSL flag set and ORs in the TLS 1.3 support flag when the
            // configuration enables it.
            PF_FilterFlags ffDefault = SSL_FILTER_FLAGS;

            // Protocol detector filter should always be first in the filters chain
            PFAPI.pf_addFilter(connection.Id, PF_FilterType.FT_PROXY, PF_FilterFlags.FF_ATTACH_PROXY | PF_FilterFlags.FF_ATTACH_CLIENT, PF_OpTarget.OT_LAST, PF_FilterType.FT_NONE);

            if (m_Configuration.UseTls13)
            {
                ffDefault |= PF_FilterFlags.FF_SSL_TLS_13_SUPPORT;
            }

            // When DriverWorkaroundUtils rejects the connection, no SSL filter is added, and the
            // connection keeps only the proxy filter and the raw filter added by the caller.
            if (DriverWorkaroundUtils.CanFilterSsl(connection))
            {
                PFAPI.pf_addFilter(connection.Id, PF_FilterType.FT_SSL, ffDefault, PF_OpTarget.OT_LAST, PF_FilterType.FT_NONE);
            }
        }

        /// <summary>
        /// Event, that happens when connection request is here
        /// </summary>
        /// <param name="id">Driver connection id</param>
        /// <param name="connInfo">Driver connection info</param>
        public override void tcpConnectRequest(ulong id, ref NF_TCP_CONN_INFO connInfo)
        {
            // Runs before the connection is established. connInfo is passed by ref, so writes to
            // filteringFlag, remoteAddress and processId are what the driver sees on return. Any
            // exception ends in Bypass.
            try
            {
                LogCallback(nameof(tcpConnectRequest), id, connInfo);

                // The path check comes first and needs no process metadata. Excluded paths are
                // marked Bypass and never reach the rules.
                var processPath = NetworkDriverUtil.GetProcessPath(connInfo.processId);
                if (!m_Configuration.IsFilteredPath(processPath))
                {
                    Logger.Verbose("TCP id={0} connection request excluded from filtering by full process path {1} before establishing it", id, processPath);
                    connInfo.filteringFlag = (uint)ConnectionFilteringFlag.Bypass;
                    return;
                }

                // Process metadata and the driver's direction value together decide whether the
                // connection is filtered at all.
                var processMeta = ProcessUtils.GetProcessMeta(processPath);
                if (!m_Configuration.IsFiltered((NF_DIRECTION) connInfo.direction, processMeta))
                {
                    Logger.Verbose("TCP id={0} Disabling further filtering for this connection (due to direction {1} or process {2}) before establishing it", id, ((NF_DIRECTION)connInfo.direction).ToString(), processMeta);
                    connInfo.filteringFlag = (uint)ConnectionFilteringFlag.Bypass;
                    return;
                }

                // The remote endpoint is needed both for the injection-server redirect lookup and
                // for rule matching.
                var remoteAddress = NetworkDriverUtil.ConvertAddress(connInfo.remoteAddress);
                var remoteIpEndPoint = NetworkDriverUtil.AddressToIpEndPoint(remoteAddress);

                // Check if our local proxy server should be used
                var localProxyEndPoint = LocalInjectionServer.GetRedirectAddress(remoteIpEndPoint);

                // Check existing rules for the connection
                var connectionFilteringFlag = ApplyConnectionRules(id, ProtocolType.Tcp, AppLayerProtocolType.Unknown, remoteIpEndPoint, processMeta.Executable, connInfo.processId);

                // Block and Bypass are written back to the driver. Any other flag, such as the
                // FilterForce that ApplyConnectionRules returns when no rule matches, falls to
                // default and leaves filteringFlag untouched.
                switch (connectionFilteringFlag)
                {
                    case (ConnectionFilteringFlag.Block):
                        connInfo.filteringFlag = (uint)connectionFilteringFlag;
                        return;

                    case (ConnectionFilteringFlag.Bypass):
                        connInfo.filteringFlag = (uint)connectionFilteringFlag;
                        return;

                    default:
                        // Regular connection or we have to get ssl handshake
                        if (localProxyEndPoint != null && connInfo.processId != m_ProxyPid)
                        {
                            // Redirect connection to local proxy and replace processid of the initiator with proxy's process id
                            for (var i = 0; i < localProxyEndPoint.Size; i++)
                            {
                                // Overwrites the first Size bytes of the driver's remote address
                                // with the local proxy address. Connections from this process are
                                // excluded by the pid test above, so the proxy's own outgoing
                                // connections are not sent back to the proxy.
                                connInfo.remoteAddress[i] = localProxyEndPoint[i];
                            }

                            // After redirection the driver sees this process as the initiator.
                            connInfo.processId = m_ProxyPid;

                            // remoteIpEndPoint still holds the original destination, so the log
                            // shows where the connection was going, not the proxy address.
                            Logger.Verbose("TCP connection request id={0}, connection redirected to: {1}", id, remoteIpEndPoint);
                        }
                        return;
                }
            }
            catch (Exception ex)
            {
                // On any failure the connection is let through unfiltered.
                LogCallbackError(id, nameof(tcpConnectRequest), connInfo, ex);
                connInfo.filteringFlag = (uint)ConnectionFilteringFlag.Bypass;
            }
        }

        /// <summary>
        /// Event, that happens when connection established
        /// </summary>
        /// <param name="id">Driver connection id</param>
        /// <param name="pConnInfo">Driver connection info</param>
        public override void tcpConnected(ulong id, NF_TCP_CONN_INFO pConnInfo)
        {
            // Called once the connection exists. Connections that pass every check are registered
            // and get their filter chain; the others get filtering disabled, or are closed when a
            // rule blocks them.
            try
            {
                var processPath = NetworkDriverUtil.GetProcessPath(pConnInfo.processId);
                if (!m_Configuration.IsFilteredPath(processPath))
                {
                    Logger.Verbose("TCP id={0} connection request excluded from filtering by full process path {1}", id, processPath);
                    NFAPI.nf_tcpDisableFiltering(id);
                    return;
                }

                // A null result from CreateConnection enters the next block and leads to disabling
                // filtering there.
                Connection connection = CreateConnection(id, pConnInfo);
                
                // Connections of the local injection server skip the direction, process and rule
                // checks and go straight to registration.
                if (connection == null ||
                    !LocalInjectionServer.IsLocalConnection(id))
                {
                    var processMeta = ProcessUtils.GetProcessMeta(processPath);
                    // The null test is repeated here because a null connection also enters this
                    // block through the first condition.
                    if (connection == null || !m_Configuration.IsFiltered(connection.Direction, processMeta))
                    {
                        Logger.Verbose("TCP id={0} Disabling further filtering for this connection (due to direction {1} or process {2})", id, connection == null ? "NONE" : connection.Direction.ToString(), processMeta);
                        NFAPI.nf_tcpDisableFiltering(id);
                        return;
                    }

                    // The TCP cache is keyed by driver id, so a decision already made in
                    // tcpConnectRequest for the same id is returned here. For example, no matching
                    // rule there caches FilterForce, which falls through this switch and continues
                    // to registration.
                    var connectionFilteringFlag = ApplyConnectionRules(id, ProtocolType.Tcp, AppLayerProtocolType.Unknown, connection.RemoteIpEndPoint, connection.ProcessName, connection.ProcessId);

                    switch (connectionFilteringFlag)
                    {
                        case ConnectionFilteringFlag.Block:
                            // Block closes the established connection; Bypass only stops filtering
                            // and lets traffic flow unchanged.
                            NFAPI.nf_tcpClose(id);
                            return;

                        case ConnectionFilteringFlag.Bypass:
                            NFAPI.nf_tcpDisableFiltering(id);
                            return;
                    }
                }

                LogCallback(nameof(tcpConnected), connection);

                // The entry must exist before filters are attached, because dataAvailable and
                // dataPartAvailable treat ids missing from m_ActiveConnections as unfiltered and
                // pass their objects on.
                m_ActiveConnections[id] = connection;

                AddProtocolFilters(connection);
                AddProtocolFilters(connection);

                // The raw filter goes last in the chain and produces the OT_RAW_* and disconnect
                // objects that dataAvailable hands to the Connection.
                PFAPI.pf_addFilter(id, PF_FilterType.FT_RAW, PF_FilterFlags.FF_DEFAULT, PF_OpTarget.OT_LAST, PF_FilterType.FT_NONE);
            }
            catch (Exception ex)
            {
                // Without this the connection would stay under filtering after a failed setup.
                LogCallbackError(id, nameof(tcpConnected), pConnInfo, ex);
                // Exception occurred, disable further filtering for this connection.
                // Otherwise websites might appear broken (if a website is synchronizing resource transferring)
                NFAPI.nf_tcpDisableFiltering(id);
            }
        }

        /// <summary>
        /// Event, that happens when connection closed
        /// </summary>
        /// <param name="id">Driver connection id</param>
        /// <param name="pConnInfo">Driver connection info</param>
        public override void tcpClosed(ulong id, NF_TCP_CONN_INFO pConnInfo)
        {
            // Publishes a Bypass message on close. PublishConnectionProcessedMessageIfNeeded sends
            // it only if no message was published for this connection earlier.
            try
            {
                if (m_ActiveConnections.TryGetValue(id, out var connection))
                {
                    PublishConnectionProcessedMessageIfNeeded(id, ConnectionFilteringFlag.Bypass, ProtocolType.Tcp, connection.AppLayerProtocolType, connection.RemoteIpEndPoint, connection.ProcessName, connection.ProcessId);
                }

                // TryRemove lets only one caller dispose the connection, even if close is reported
                // more than once.
                if (m_ActiveConnections.TryRemove(id, out connection))
                {
                    LogCallback(nameof(tcpClosed), connection);
                    connection.Dispose();
                }
                // The base handler is called whether or not the id was tracked.
                base.tcpClosed(id, pConnInfo);
            }
            catch (Exception ex)
            {
                LogCallbackError(id, nameof(tcpClosed), pConnInfo, ex);
            }
        }

        /// <summary>
        /// Received data on local injection server connections goes to that server's handler; all
        /// other data takes the default path.
        /// </summary>
        public override NF_STATUS tcpPostReceive(ulong id, IntPtr buf, int len)
        {
            if (LocalInjectionServer.IsLocalConnection(id))
            {
                return LocalInjectionServer.HandleTcpPostReceive(id, buf, len);
            }
            else
            {
                return base.tcpPostReceive(id, buf, len);
            }
        }

        public override NF_STATUS tcpPostSend(ulong id, IntPtr buf, int len)
        {
            // For tracked, non-injection connections, the stealth-mode filter is checked on every
            // send, using the application protocol recorded on the Connection. A block returns
            // NF_STATUS_FAIL instead of passing the data to the base handler.
            if (LocalInjectionServer.IsLocalConnection(id))
            {
                return LocalInjectionServer.HandleTcpPostSend(id, buf, len);
            }
            else
            {
                if (m_ActiveConnections.TryGetValue(id, out var connection))
                {
                    if (IsBlockedByStealthModeFilter(id, connection.AppLayerProtocolType))
                    {
                        return NF_STATUS.NF_STATUS_FAIL;
                    }
                }

                return base.tcpPostSend(id, buf, len);
            }
        }



        /// <summary>
        /// Event, that happens when pObject have received from network and must be processed
        /// </summary>
        /// <param name="id">Driver connection id</param>
        /// <param name="pObject">Pointer to PFObject, that was received from driver</param>
        public override void dataAvailable(ulong id, ref PFObject pObject)
        {
            // detach takes the object out of the by-ref parameter. From here this handler either
            // posts it back with pf_postObject or wraps it for the Connection.
            try
            {
                var pfObject = pObject.detach();

                if (m_ActiveConnections.TryGetValue(id, out var connection))
                {
                    LogDataAvailable(nameof(dataAvailable), pfObject, connection);
                    // Read-only objects cannot be changed, so they are posted back unchanged.
                    if (pfObject.isReadOnly())
                    {
                        PFAPI.pf_postObject(id, ref pfObject);
                        return;
                    }

                    try
                    {
                        // Outgoing and incoming raw data go through the Connection. After either
                        // succeeds, the TLS server name is recorded as valid, and
                        // HandleSslException uses that record to suppress exceptions for the name.
                        switch (pfObject.getType())
                        {
                            case PF_ObjectType.OT_RAW_OUTGOING:
                                connection.Send(new PfObjectWrapper(pfObject));
                                SslExceptions.AddValidServerName(connection.SslProperties.TlsServerName);
                                break;
                            case PF_ObjectType.OT_RAW_INCOMING:
                                connection.Receive(new PfObjectWrapper(pfObject));
                                SslExceptions.AddValidServerName(connection.SslProperties.TlsServerName);
                                break;
                            case PF_ObjectType.OT_TCP_DISCONNECT_LOCAL:
                                connection.DisconnectLocal();
                                break;
                            case PF_ObjectType.OT_TCP_DISCONNECT_REMOTE:
                                connection.DisconnectRemote();
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure while processing tears the connection down from the remote
                        // side instead of leaving it half-filtered.
                        Logger.Error("Error processing connection {0}: {1}", connection, ex);
                        connection.DisconnectRemote();
                    }
                }
                else
                {
                    // Untracked ids, such as connections never registered in tcpConnected, get
                    // their objects posted back unchanged.
                    PFAPI.pf_postObject(id, ref pfObject);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("TCP id={0} Error while processing dataAvailable: {1}", id, ex);
            }
        }

        public override PF_DATA_PART_CHECK_RESULT dataPartAvailable(ulong id, ref PFObject pObject)
        {
            // Answers the driver's per-event question for TLS handshake stages on tracked
            // connections. Errors and untracked ids give bypass or the base result.
            try
            {
                if (!m_ActiveConnections.TryGetValue(id, out var connection))
                {
                    return base.dataPartAvailable(id, ref pObject);
                }
                LogDataAvailable(nameof(dataPartAvailable), pObject, connection);

                switch (pObject.getType())
                {
                    case PF_ObjectType.OT_SSL_HANDSHAKE_OUTGOING:
                        return HandleOutgoingSslHandshake(connection, pObject);
                    case PF_ObjectType.OT_SSL_SERVER_CERTIFICATE:
                        return HandleServerCertificate(connection, pObject);
                    case PF_ObjectType.OT_SSL_CLIENT_CERT_REQUEST:
                        return HandleClientCertificate(connection, pObject);
                    case PF_ObjectType.OT_SSL_INVALID_SERVER_CERTIFICATE:
                        return HandleInvalidServerCertificate(connection, pObject);
                    case PF_ObjectType.OT_SSL_EXCEPTION:
                        return HandleSslException(connection, pObject);
                    default:
                        return base.dataPartAvailable(id, ref pObject);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("TCP id={0} Error while processing dataPartAvailable: {1}", id, ex);
                // An error while deciding lets the connection through unfiltered.
                return PF_DATA_PART_CHECK_RESULT.DPCR_BYPASS;
            }
        }

        /// <summary>
        /// Injection domains and the single fixed host name keep filtering despite the invalid
        /// certificate. Any other server is recorded as an SSL exception and bypassed.
        /// </summary>
        private PF_DATA_PART_CHECK_RESULT HandleInvalidServerCertificate(Connection connection, PFObject pObject)
        {
            using (var pfObject = new PfObjectWrapper(pObject.detach()))
            {
                var subjectName = pfObject.StreamContent;
                Logger.Info("{0} Invalid server certificate, certificate subject: {1}, server name: {2}", connection, subjectName, connection.SslProperties.TlsServerName);

                if (InjectionSettings.IsInjectionDomain(connection.SslProperties.TlsServerName) || StringUtils.EqualsIgnoreCase("feeds.vendor.example", connection.SslProperties.TlsServerName))
                {
                    return PF_DATA_PART_CHECK_RESULT.DPCR_FILTER;
                }

                SslExceptions.AddSslException(connection);
                return PF_DATA_PART_CHECK_RESULT.DPCR_BYPASS;
            }
        }

        /// <summary>
        /// The handshake stream holds the TLS server name. It is stored on the connection first
        /// because every later certificate and exception handler reads it. The checks then run in
        /// order: injection-server connections become read-only filtered; with HTTPS filtering off,
        /// only the host blocking check applies; ignored EV servers bypass; SSL exceptions get the
        /// host check; everything else is filtered.
        /// </summary>
        private PF_DATA_PART_CHECK_RESULT HandleOutgoingSslHandshake(Connection connection, PFObject pObject)
        {
            using (var pfObject = new PfObjectWrapper(pObject.detach()))
            {
                var serverName = pfObject.StreamContent;
                connection.SslProperties.TlsServerName = serverName;

                if (LocalInjectionServer.IsLocalConnection(connection.Id))
                {
                    return PF_DATA_PART_CHECK_RESULT.DPCR_FILTER_READ_ONLY;
                }

                if (!m_Configuration.FilterHttps)
                {
                    // With HTTPS filtering off, the connection is never decrypted.
                    // CheckConnectionTlsServerName either blocks it by server name or bypasses it.
                    return CheckConnectionTlsServerName(connection);
                }

                // An EV bypass requires all three: EV ignoring enabled, the name absent from the
                // filter-anyway exceptions, and the name already known as an EV server from an
                // earlier certificate.
                var isEvExceptionServer = m_Configuration.IgnoreEvSslCertificates 
                    && !m_Configuration.IsEvFilterAnywayException(connection.SslProperties.TlsServerName) 
                    && SslExceptions.IsEvServer(connection.SslProperties.TlsServerName);

                if (isEvExceptionServer)
                {
                    Logger.Verbose("{0} Connection was recognized as contained the ignored EV certificate", connection);
                    return PF_DATA_PART_CHECK_RESULT.DPCR_BYPASS;
                }

                // Configured exceptions and exceptions learned per process and server name are
                // both honored. Such connections are still checked by server name, so a blocked
                // host is blocked, not bypassed.
                var isSslExceptionServer = m_Configuration.IsSslException(connection.SslProperties.TlsServerName) || SslExceptions.IsExceptionServer(connection.ProcessName, connection.SslProperties.TlsServerName);
                if (isSslExceptionServer)
                {
                    Logger.Verbose("{0} Connection was recognized as ssl exclusion", connection);
                    return CheckConnectionTlsServerName(connection);
                }

                return PF_DATA_PART_CHECK_RESULT.DPCR_FILTER;
            }
        }

        private PF_DATA_PART_CHECK_RESULT HandleClientCertificate(Connection connection, PFObject pObject)
        {
            using (var pfObject = new PfObjectWrapper(pObject.detach()))
            {
                // The subject is read only for the log line; every client certificate request is
                // bypassed.
                var subjectName = pfObject.StreamContent;

                // We can't handle client certificate authorization
                Logger.Info("{0} Client authorization request for {1}. Bypassing it", connection, subjectName);
                return PF_DATA_PART_CHECK_RESULT.DPCR_BYPASS;
            }
        }

        private PF_DATA_PART_CHECK_RESULT HandleServerCertificate(Connection connection, PFObject pObject)
        {
            using (var pfObject = new PfObjectWrapper(pObject.detach()))
            {
                try
                {
                    // The certificate is parsed from the stream bytes. The subject text is stored
                    // before any check, and HandleSslException later relies on it being set to
                    // tell whether a certificate was received.
                    var certData = pfObject.StreamBytes;
                    var certificate = new X509Certificate2(certData);
                    connection.SslProperties.RemoteCertificateSubject = pfObject.StreamContent;

                    // The checks run in order: deprecated, then known bad, then EV. The first two
                    // are recorded as SSL exceptions; the EV case records an EV exception instead.
                    if (X509Utils.IsDeprecated(certificate))
                    {
                        Logger.Info("{0} Certificate {1} ({2} {3}) is deprecated, bypassing it", connection, certificate.SubjectName.Name, certificate.SignatureAlgorithm.FriendlyName, certificate.NotBefore);
                        SslExceptions.AddSslException(connection);
                        return PF_DATA_PART_CHECK_RESULT.DPCR_BYPASS;
                    }

                    if (X509Utils.IsKnownBadCertificate(certificate))
                    {
                        Logger.Info("{0} Certificate {1} is detected as known bad certificate, bypassing it", connection, certificate.SubjectName.Name);
                        SslExceptions.AddSslException(connection);
                        return PF_DATA_PART_CHECK_RESULT.DPCR_BYPASS;
                    }

                    if (m_Configuration.IgnoreEvSslCertificates 
                        && !m_Configuration.IsEvFilterAnywayException(connection.SslProperties.TlsServerName) 
                        && X509Utils.IsExtendedValidation(certificate))
                    {
                        AddNewEvCertificateExceptionIfNeeded(connection);
                        Logger.Info("{0} Certificate {1} is EV, bypassing it", connection, certificate.SubjectName.Name);
                        return PF_DATA_PART_CHECK_RESULT.DPCR_BYPASS;
                    }
                }
                catch (Exception ex)
                {
                    // If parsing or a check throws, the failure is logged and the connection falls
                    // through to filtering.
                    Logger.Warn("{0} Cannot handle indicated server certificate: {1}", connection, ex);
                }
            }
            // Reached when no bypass case matched or when handling threw.
            return PF_DATA_PART_CHECK_RESULT.DPCR_FILTER;
        }

        /// <summary>
        /// Records a server as EV only once. Monitor.Enter with lockTaken ensures Monitor.Exit runs
        /// only if the lock was actually taken. Repeating the IsEvServer test inside the lock keeps
        /// two handshakes to the same host from both adding the exception and publishing
        /// EvCertificateIgnoredMessage.
        /// </summary>
        private void AddNewEvCertificateExceptionIfNeeded(Connection connection)
        {
            var lockTaken = false;
            try
            {
                Monitor.Enter(m_EvCertSyncRoot, ref lockTaken);
                if (SslExceptions.IsEvServer(connection.SslProperties.TlsServerName))
                {
                    return;
                }

                SslExceptions.AddEvException(connection.SslProperties.TlsServerName, connection.ToString());
                var localMessageHub = FilteringServiceLocator.IoC.Resolve<ITinyMessengerHub>();
                localMessageHub.PublishAsync(new EvCertificateIgnoredMessage(this, connection.SslProperties.TlsServerName));
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(m_EvCertSyncRoot);
                }
            }
        }

        /// <summary>
        /// Every path returns DPCR_BLOCK. The branches only decide whether the failure is also
        /// recorded with AddSslException.
        /// </summary>
        private PF_DATA_PART_CHECK_RESULT HandleSslException(Connection connection, PFObject pObject)
        {
            using (var pfObject = new PfObjectWrapper(pObject.detach()))
            {
                var subjectName = pfObject.StreamContent;
                Logger.Info("{0} Driver has indicated SSL exception for subject {1}, server name {2}", connection, subjectName, connection.SslProperties.TlsServerName);

                // Names that already carried raw data successfully are not turned into exceptions
                // by a later SSL failure.
                if (SslExceptions.IsValidServer(connection.SslProperties.TlsServerName))
                {
                    // Most likely driver hasn't bypassed the exception yet
                    // Suppress notification
                    Logger.Info("{0} Suppress adding SSL exception for known valid server", connection);
                    return PF_DATA_PART_CHECK_RESULT.DPCR_BLOCK;
                }

                if (InjectionSettings.IsInjectionDomain(connection.SslProperties.TlsServerName) || StringUtils.EqualsIgnoreCase("feeds.vendor.example", connection.SslProperties.TlsServerName))
                {
                    // Suppress adding ssl exception for injection domains
                    Logger.Info("{0} Suppress adding SSL exception for injection domain or for the auto detected subscription's host", connection);
                    return PF_DATA_PART_CHECK_RESULT.DPCR_BLOCK;
                }

                // Probably SslException on TLS 1.3 early data
                if (string.IsNullOrEmpty(connection.SslProperties.RemoteCertificateSubject))
                {
                    // Without a stored certificate subject, no server certificate reached
                    // HandleServerCertificate on this connection, so no exception is recorded.
                    Logger.Info("{0} Suppress adding SSL exception as remote certificate was not received", connection);
                    return PF_DATA_PART_CHECK_RESULT.DPCR_BLOCK;
                }

                SslExceptions.AddSslException(connection);
                return PF_DATA_PART_CHECK_RESULT.DPCR_BLOCK;
            }
        }

        /// <summary>
        /// Decides at socket creation whether the owning process is filtered. Every path calls
        /// base.udpCreated exactly once: early after a path exclusion, otherwise after the
        /// try/catch.
        /// </summary>
        public override void udpCreated(ulong id, NF_UDP_CONN_INFO pConnInfo)
        {
            try
            {
                // Each helper queries the driver's UDP info separately, one for the pid and one
                // for the executable path.
                var processId = GetProcessIdByUdpSocketId(id);
                var processPath = GetProcessPathByUdpSocketId(id);
                var processMeta = ProcessUtils.GetProcessMeta(processPath);

                // Falls back to the numeric pid in the log when no process metadata is available.
                LogUdpCallback(nameof(udpCreated), id, processMeta == null ? processId.ToString() : processMeta.FileName);

                if (!m_Configuration.IsFilteredPath(processPath))
                {
                    Logger.Verbose("UDP id={0} Should not be filtered by Sollenix (due to path {1})", id, processPath);
                    NFAPI.nf_udpDisableFiltering(id);
                    base.udpCreated(id, pConnInfo);
                    return;
                }

                // Unlike the path branch, this does not return, so control continues to the shared
                // base call below.
                if (!m_Configuration.IsFilteredProcess(processMeta))
                {
                    Logger.Verbose("UDP id={0} Disabling further filtering for this connection (due to process {1})", id, processMeta);
                    NFAPI.nf_udpDisableFiltering(id);
                }
            }
            catch (Exception ex)
            {
                LogUdpCallbackError(id, nameof(udpCreated), pConnInfo, ex);
                NFAPI.nf_udpDisableFiltering(id);
            }

            base.udpCreated(id, pConnInfo);
        }

        /// <summary>
        /// Runs for each outgoing UDP datagram until filtering is disabled for the socket. The
        /// buffer is copied into a managed array so QUIC detection and protocol detection can
        /// inspect it.
        /// </summary>
        public override NF_STATUS udpPostSend(ulong id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options, int optionsLen)
        {
            try
            {
                var processId = GetProcessIdByUdpSocketId(id);

                var processPath = GetProcessPathByUdpSocketId(id);
                var processMeta = ProcessUtils.GetProcessMeta(processPath);

                var remoteEndPoint = NetworkDriverUtil.IntPtrToIpEndPoint(remoteAddress);

                LogUdpPostSendCallback(nameof(udpPostSend), id, processMeta == null ? processId.ToString() : processMeta.FileName, remoteEndPoint);

                if (!m_Configuration.IsFilteredPath(processPath))
                {
                    Logger.Verbose("UDP id={0} Should not be filtered by Sollenix (due to path {1})", id, processPath);
                    NFAPI.nf_udpDisableFiltering(id);
                    return base.udpPostSend(id, remoteAddress, buf, len, options, optionsLen);
                }

                if (!m_Configuration.IsFilteredProcess(processMeta))
                {
                    Logger.Verbose("UDP id={0} Disabling further filtering for this connection (due to process {1})", id, processMeta);
                    NFAPI.nf_udpDisableFiltering(id);
                    return base.udpPostSend(id, remoteAddress, buf, len, options, optionsLen);
                }

                var array = new byte[len];
                Marshal.Copy(buf, array, 0, len);

                // QUIC datagrams are refused with NF_STATUS_FAIL and a Block message, so clients
                // fall back to TCP-based HTTP, which the TCP path can filter.
                if (DriverWorkaroundUtils.IsQuicPacket(array))
                {
                    // We should block QUIC to force fallback to HTTP
                    Logger.Verbose("UDP id={0} Blocking QUIC client hello to {1}", id, remoteEndPoint);
                    PublishConnectionProcessedMessageIfNeeded(id, ConnectionFilteringFlag.Block, ProtocolType.Udp, AppLayerProtocolType.Quic, remoteEndPoint, processMeta?.Executable, processId);
                    return NF_STATUS.NF_STATUS_FAIL;
                }

                // The detected application protocol feeds the stealth-mode check inside
                // ApplyConnectionRules. The UDP cache then fixes the decision for this socket id.
                var appLayerProtocolType = ProtocolDetector.DetectAppLayerProtocolType(id, ProtocolType.Udp, array);
                var connectionFilteringFlag = ApplyConnectionRules(id, ProtocolType.Udp, appLayerProtocolType, remoteEndPoint, processMeta?.Executable, processId);

                Logger.Verbose("UDP id={0} connection to {1} filtering flag {2}", id, remoteEndPoint, connectionFilteringFlag);
                // Default covers FilterForce, which ApplyConnectionRules returns without
                // publishing when no rule matches, so this branch publishes itself. For example, a
                // 40-byte first datagram with no rule gets FilterForce, the length test passes,
                // and filtering is disabled with a Bypass message. A zero-length datagram keeps
                // the socket filtered.
                switch (connectionFilteringFlag)
                {
                    case ConnectionFilteringFlag.Block:
                        return NF_STATUS.NF_STATUS_FAIL;

                    case ConnectionFilteringFlag.Bypass:
                        NFAPI.nf_udpDisableFiltering(id);
                        return base.udpPostSend(id, remoteAddress, buf, len, options, optionsLen);

                    // More datais required to decide ConnectionFilteringFlag.Unknown
                    default:
                        if (array.Length > 0)
                        {
                            Logger.Verbose("UDP id={0} UDP packet is neither QUIC nor WebRTC, disable filtering for this connection (proocess {1}) to {2}", id, processMeta, remoteEndPoint);
                            PublishConnectionProcessedMessageIfNeeded(id, ConnectionFilteringFlag.Bypass, ProtocolType.Udp, appLayerProtocolType, remoteEndPoint, processMeta?.Executable, processId);
                            NFAPI.nf_udpDisableFiltering(id);
                            return base.udpPostSend(id, remoteAddress, buf, len, options, optionsLen);
                        }
                        Logger.Verbose("UDP id={0} UDP packet is empty, continue filtering (process {1}) to {2}", id, processMeta, remoteEndPoint);
                        PublishConnectionProcessedMessageIfNeeded(id, ConnectionFilteringFlag.FilterForce, ProtocolType.Udp, appLayerProtocolType, remoteEndPoint, processMeta?.Executable, processId);
                        return base.udpPostSend(id, remoteAddress, buf, len, options, optionsLen);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("UDP id={0} Error while processing udpPostSend: {1}", id, ex);
	            // Any error refuses the datagram instead of sending it.
	            return NF_STATUS.NF_STATUS_FAIL;
            }
        }

        /// <summary>
        /// Returns null when the driver reports failure or the lookup throws.
        /// </summary>
        private static string GetProcessPathByUdpSocketId(ulong id)
        {
            try
            {
                var pConnInfo = default(NF_UDP_CONN_INFO);
                var status = NFAPI.nf_getUDPConnInfo(id, ref pConnInfo);
                if (status == NF_STATUS.NF_STATUS_FAIL)
                {
                    Logger.Verbose("UDP id={0} Can't get connection info for socket", id);
                    return null;
                }

                var processPath = NetworkDriverUtil.GetProcessPath(pConnInfo.processId);
                return processPath;
            }
            catch (Exception ex)
            {
                Logger.Warn("UDP id={0} Cannot get process name for UDP socket: {1}", id, ex);
                return null;
            }
        }

        /// <summary>
        /// Returns 0 if the lookup throws. PublishConnectionProcessedMessageIfNeeded treats pid 0
        /// as a reason to publish nothing.
        /// </summary>
        private static uint GetProcessIdByUdpSocketId(ulong id)
        {
            try
            {
                Logger.Verbose("UDP id={0} Get process id for UDP socket", id);

                var pConnInfo = default(NF_UDP_CONN_INFO);
                NFAPI.nf_getUDPConnInfo(id, ref pConnInfo);
                return pConnInfo.processId;
            }
            catch (Exception ex)
            {
                Logger.Warn("UDP id={0} Cannot get process id for UDP socket: {1}", id, ex);
                return 0;
            }
        }

        /// <summary>
        /// Decides Block, Bypass or FilterForce once per id and protocol. A cached flag is returned
        /// before any rule lookup, so the first decision for an id stays in force. With no rule,
        /// the stealth-mode filter can still block. A FilterForce result is cached but not
        /// published; Block and Bypass results are cached and then published.
        /// </summary>
        private ConnectionFilteringFlag ApplyConnectionRules(ulong id, ProtocolType transportProtocolType, AppLayerProtocolType appLayerProtocolType, IPEndPoint remoteEndPoint, string appName, uint processId)
        {
            var logProtocol = StringUtils.ToUpperCase(transportProtocolType.ToString());

            var cache = transportProtocolType == ProtocolType.Tcp ? m_TcpConnectionFilteringFlagCache : m_UdpConnectionFilteringFlagCache;

            var connectionFilteringFlag = ConnectionFilteringFlag.FilterForce;
            // Only this method adds to the caches, so a hit means this id was already decided
            // under the same protocol.
            if (cache.ContainsKey(id))
            {
                Logger.Verbose("{0} id={1} The filtering flag {2} is cached for connection to {3}", logProtocol, id, cache[id], remoteEndPoint);
                return cache[id];
            }

            Logger.Verbose("{0} id={1} search rule for connection to {2}", logProtocol, id, remoteEndPoint);

            var rule = FindConnectionProcessingRule(id, remoteEndPoint, appName);
            if (rule == null)
            {
                if (!IsBlockedByStealthModeFilter(id, appLayerProtocolType))
                {
                    // The no-rule, not-blocked result returns here, skipping the publish at the
                    // end.
                    cache.Add(id, connectionFilteringFlag);
                    return connectionFilteringFlag;
                }

                Logger.Verbose("{0} id={1} Blocking WebRTC connection to {2} since the application layer protocol {3} was detected as being used for WebRTC", logProtocol, id, remoteEndPoint, appLayerProtocolType.ToString());
                connectionFilteringFlag = ConnectionFilteringFlag.Block;
            }
            else if (rule.WhiteListRule)
            {
                Logger.Verbose("{0} id={1} Bypassing connection to {2} due to a filtering rule {3}", logProtocol, id, remoteEndPoint, rule);
                connectionFilteringFlag = ConnectionFilteringFlag.Bypass;
            }
            else
            {
                Logger.Verbose("{0} id={1} Blocking connection to {2} due to a filtering rule {3}", logProtocol, id, remoteEndPoint, rule);
                connectionFilteringFlag = ConnectionFilteringFlag.Block;
            }

            cache.Add(id, connectionFilteringFlag);
            PublishConnectionProcessedMessageIfNeeded(id, connectionFilteringFlag, transportProtocolType, appLayerProtocolType, remoteEndPoint, appName, processId, rule);
            return connectionFilteringFlag;
        }

        private void PublishConnectionProcessedMessageIfNeeded(ulong id, ConnectionFilteringFlag connectionFilteringFlag, ProtocolType transportProtocolType, AppLayerProtocolType appLayerProtocolType, IPEndPoint remoteEndPoint, string appName, uint processId, UrlFilterRule rule = null)
        {
            // A pid of 0, for example from a failed UDP lookup, publishes nothing.
            if (processId == 0)
            {
                return;
            }

            // Tracked TCP connections publish at most once: the flag is cleared before the message
            // goes out, so tcpClosed and later calls publish nothing more. UDP and untracked TCP
            // ids publish on every call.
            if (transportProtocolType == ProtocolType.Tcp && m_ActiveConnections.TryGetValue(id, out var connection))
            {
                if (!connection.ShouldPublishConnectionProcessedMessage)
                {
                    return;
                }

                connection.ShouldPublishConnectionProcessedMessage = false;
            }

            var message = new ConnectionProcessedMessage(this, connectionFilteringFlag, transportProtocolType, appLayerProtocolType, remoteEndPoint, appName, processId, id, rule);
            FilteringServiceLocator.PublishConnectionProcessedMessage(message);
        }

        private bool IsBlockedByStealthModeFilter(ulong id, AppLayerProtocolType appLayerProtocolType)
        {
            // A null stealth-mode filter means nothing is blocked by it.
            var stealthModeFilter = FilteringServiceLocator.FilteringManager.StealthModeFilter;
            return stealthModeFilter != null && stealthModeFilter.ShouldBlockConnection(id, appLayerProtocolType);
        }

        private UrlFilterRule FindConnectionProcessingRule(ulong id, IPEndPoint remoteEndPoint, string appName)
        {
            // Without an HTTP request filter there are no connection rules, and
            // ApplyConnectionRules treats the connection as having no rule.
            var hostFilter = FilteringServiceLocator.FilteringManager.HttpRequestFilter;
            if (hostFilter == null)
            {
                return null;
            }

            var rule = hostFilter.FindConnectionProcessingRule(id, remoteEndPoint, appName);
            return rule;
        }

        /// <summary>
        /// Turns the host filter's server-name check into a driver result: true blocks, while false
        /// or an exception bypasses. The publish flag is passed in so the filter can report the
        /// decision, and it is cleared afterwards so later publishing for this connection is
        /// skipped.
        /// </summary>
        private static PF_DATA_PART_CHECK_RESULT CheckConnectionTlsServerName(Connection connection)
        {
            var result = false;
            try
            {
                var tlsServerName = connection.SslProperties.TlsServerName;
                result = FilteringServiceLocator.FilteringManager.HttpRequestFilter.CheckConnectionTlsServerName(connection.Id, tlsServerName, connection.RemoteIpEndPoint, connection.ProcessName, connection.ProcessId, connection.ShouldPublishConnectionProcessedMessage);
                connection.ShouldPublishConnectionProcessedMessage = false;
            }
            catch (Exception ex)
            {
                Logger.Warn("{0} Error on fast check for https request block: {1}", connection, ex);
            }

            if (!result)
            {
                return PF_DATA_PART_CHECK_RESULT.DPCR_BYPASS;
            }

            return PF_DATA_PART_CHECK_RESULT.DPCR_BLOCK;
        }
    }
}
