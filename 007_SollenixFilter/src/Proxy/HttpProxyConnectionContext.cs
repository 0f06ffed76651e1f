using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using Sollenix.Commons.Network;
using Sollenix.Commons.Utils;

namespace Sollenix.Filter.Proxy
{
    /// <summary>
    ///     Http proxy connection context
    ///     Keeps connections to remote endpoints.
    ///     Connections can be forcibly bound to the same remote endpoint (without changing destination address)
    /// </summary>
    public class HttpProxyConnectionContext : IDisposable
    {
        /// <summary>
        ///     Connection lifetime limit
        /// </summary>
        private const int CONNECTION_TTL = 10000;

        /// <summary>
        ///     TCP connection context
        /// </summary>
        private readonly TcpConnectionContext m_TcpConnectionContext;

        /// <summary>
        ///     List of connections to remote endpoints
        /// </summary>
        private readonly List<HttpRemoteEndPoint> m_EndPoints = new List<HttpRemoteEndPoint>();

        /// <summary>
        ///     New instance of http proxy connection context
        /// </summary>
        /// <param name="tcpConnectionContext">tcp connection context</param>
        public HttpProxyConnectionContext(TcpConnectionContext tcpConnectionContext)
        {
            this.m_TcpConnectionContext = tcpConnectionContext;
        }

        /// <summary>
        ///     Identifier of the tcp connection
        /// </summary>
        public ulong Id
        {
            get { return this.m_TcpConnectionContext.Id; }
        }

        /// <summary>
        ///     Returns true if local TCP connection is active
        /// </summary>
        public bool IsConnected
        {
            get { return this.m_TcpConnectionContext.IsConnected; }
        }

        /// <summary>
        ///     Local connection stream
        /// </summary>
        public Stream LocalStream
        {
            get { return this.m_TcpConnectionContext.LocalStream; }
        }

        /// <summary>
        ///     Local tcp client instance
        /// </summary>
        public TcpClient LocalClient
        {
            get { return this.m_TcpConnectionContext.LocalClient; }   
        }

        /// <summary>
        ///     Returns remote end point for <paramref name="requestUri" />.
        ///     If <paramref name="flushCache" /> is true, creates new remote endpoint.
        /// </summary>
        /// <param name="requestUri">Request uri</param>
        /// <param name="flushCache">Flush cache param</param>
        public HttpRemoteEndPoint GetRemoteEndPoint(Uri requestUri, bool flushCache = false)
        {
            // When the system proxy applies, the host and port returned here are the proxy's, so
            // connections are cached per proxy rather than per destination server.
            var remoteEndPointUri = this.GetRemoteUri(requestUri);
            var port = remoteEndPointUri.Port;

            Logger.Verbose("TCP id={0} Connecting to remote endpoint {1}:{2}", this.Id, remoteEndPointUri.DnsSafeHost, port);

            var remoteEndPoint = this.GetRemoteEndPoint(remoteEndPointUri.DnsSafeHost, port, flushCache);
            if (remoteEndPoint == null)
            {
                Logger.Verbose("TCP id={0} Endpoint {1}:{2} is not found in cache. Creating new endpoint.", this.Id, remoteEndPointUri.DnsSafeHost, port);
                // Connect runs before the endpoint is added, so a connection that throws while
                // connecting is never cached.
                remoteEndPoint = new HttpRemoteEndPoint(remoteEndPointUri.DnsSafeHost, port);
                remoteEndPoint.Connect();
                this.m_EndPoints.Add(remoteEndPoint);
            }
            else 
            {
                Logger.Verbose("TCP id={0} Endpoint {1}:{2} found in cache. Using it.", this.Id, remoteEndPointUri.DnsSafeHost, port);
            }

            return remoteEndPoint;
        }

        /// <summary>
        ///     Returns active connection to remote endpoint or null if connection is not found.
        ///     If connection TTL exceeded or cache is flushed, the connection is closed and null is returned. 
        /// </summary>
        /// <param name="host">remote host</param>
        /// <param name="port">remote port</param>
        /// <param name="flushCache">flush cache param</param>
        /// <returns>cached remote endpoint or null</returns>
        private HttpRemoteEndPoint GetRemoteEndPoint(string host, int port, bool flushCache)
        {
            HttpRemoteEndPoint existsConnection = null;

            // No break, so if several entries match the same host and port, the last one in the
            // list wins.
            foreach (var tcpConnection in this.m_EndPoints)
            {
                // Host comparison is case-sensitive string equality, so the same host in different
                // letter case gets a separate cached connection.
                if (tcpConnection.Host == host &&
                    tcpConnection.Port == port)
                {
                    existsConnection = tcpConnection;
                }
            }

            if (existsConnection != null)
            {
                // ConnectionTime is compared against CONNECTION_TTL (10000), so a cached
                // connection past that age, or any connection when a refresh is requested, is
                // closed rather than reused.
                if (existsConnection.ConnectionTime >= CONNECTION_TTL || flushCache)
                {
                    existsConnection.Dispose();
                    // Removing after the loop has finished avoids modifying the list while it is
                    // being enumerated.
                    this.m_EndPoints.Remove(existsConnection);
                    existsConnection = null;
                }
            }

            return existsConnection;
        }

        /// <summary>
        ///     Gets remote connection endpoint uri for <paramref name="requestUri" />
        /// </summary>
        /// <param name="requestUri">request uri</param>
        /// <returns>remote endpoint uri</returns>
        private Uri GetRemoteUri(Uri requestUri)
        {
            var remoteEndPoint = requestUri;
            // Bypassed addresses are connected to directly; everything else goes through the proxy
            // returned by GetProxy.
            if (!GlobalProxy.Instance.IsBypassed(remoteEndPoint))
            {
                remoteEndPoint = GlobalProxy.Instance.GetProxy(remoteEndPoint);
            }

            return remoteEndPoint;
        }

        /// <summary>
        ///     Disposes tcp connections to local and remote endpoints
        /// </summary>
        public void Dispose()
        {
            Logger.Verbose("TCP id={0} Disposing http connection", this.Id);

            // The local connection is disposed first, then every cached remote connection; the
            // list itself is not cleared.
            this.m_TcpConnectionContext.Dispose();
            foreach (var tcpConnection in m_EndPoints)
            {   
                tcpConnection.Dispose();
            }
        }
    }
}
