/*
 * Runs a local HTTP server on a TcpListener: Start launches a background listen thread that
 * accepts clients and submits each to FastThreadPool, where ProcessConnection reads requests in a
 * keep-alive loop and passes each, with a new FilteringContext, to the subclass's ProcessRequest.
 * The volatile m_IsStarted flag is shared by all these threads. Stop clears it, stops the listener
 * so the blocked accept throws, and waits up to STOP_TIMEOUT for the listen thread. Start and Stop
 * both take m_SyncRoot. Start throws if the server is already running, and Stop returns at once if
 * it is not.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Sollenix.Commons.Threading;
using Sollenix.Commons.Utils;
using Sollenix.Http.Protocol;

namespace Sollenix.Filter.Proxy
{
    /// <summary>
    /// Threaded HTTP server: accepts local clients, reads their HTTP requests one after another while the
    /// connection is kept alive, and hands each one, with its filtering context, to <see cref="ProcessRequest"/>.
    /// </summary>
    public abstract class BaseHttpServer : IDisposable
    {
        /// <summary>
        /// Milliseconds that Stop waits for the listen thread (30 s). After that it logs a warning
        /// and finishes stopping anyway.
        /// </summary>
        private const int STOP_TIMEOUT = 30000;

        /// <summary>
        /// Static, so connection ids are unique across every server instance in the process.
        /// Interlocked.Increment makes the first id 1.
        /// </summary>
        private static long m_LastConnectionId;

        private readonly object m_SyncRoot = new object();

        private readonly TcpListener m_TcpListener;

        /// <summary>
        /// Volatile because the listen thread and the connection threads read it without the lock
        /// while Stop clears it.
        /// </summary>
        private volatile bool m_IsStarted;

        private Thread m_ListenThread;

        protected BaseHttpServer(IPAddress address, int port)
        {
            m_TcpListener = new TcpListener(address, port);
            m_TcpListener.Server.NoDelay = true;
        }

        /// <summary>
        /// The address the server listens on; with port 0 the real port is known after <see cref="Start"/>.
        /// </summary>
        public EndPoint LocalAddress
        {
            get { return m_TcpListener.LocalEndpoint; }
        }

        public void Start()
        {
            lock (m_SyncRoot)
            {
                if (m_IsStarted)
                {
                    throw new InvalidOperationException("Http server is already started");
                }

                // Set before the thread starts, so DoListen's loop condition holds on its first
                // check.
                m_IsStarted = true;
                m_TcpListener.Start();
                m_ListenThread = new Thread(DoListen) { IsBackground = true };
                m_ListenThread.Start();
                Logger.Info("Http server has been started on {0}", LocalAddress);
            }
        }

        public void Stop()
        {
            lock (m_SyncRoot)
            {
                if (!m_IsStarted)
                {
                    return;
                }

                // Cleared before the listener stops, so the exception thrown by the blocked
                // AcceptTcpClient is taken as shutdown and not logged as an error.
                m_IsStarted = false;
                m_TcpListener.Stop();
                if (!m_ListenThread.Join(STOP_TIMEOUT))
                {
                    Logger.Warn("Http server listening thread did not stop in time");
                }

                m_ListenThread = null;
                Logger.Info("Http server has been stopped");
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Answers one request of the connection.
        /// </summary>
        protected abstract void ProcessRequest(HttpRequest request, HttpProxyConnectionContext proxyContext, FilteringContext filteringContext);

        private void DoListen()
        {
            while (m_IsStarted)
            {
                try
                {
                    var localClient = m_TcpListener.AcceptTcpClient();
                    // Each connection runs on the pool, so a slow client does not hold up
                    // accepting the next one.
                    FastThreadPool.SubmitTask(() => ProcessConnection(localClient));
                }
                catch (Exception e)
                {
                    if (m_IsStarted)
                    {
                        Logger.Error("Error accepting http connection: {0}", e);
                    }
                }
            }
        }

        private void ProcessConnection(TcpClient localClient)
        {
            // The same id tags the TCP context, every request's filtering context and the error
            // log line.
            var id = (ulong)Interlocked.Increment(ref m_LastConnectionId);
            try
            {
                using (var tcpContext = new TcpConnectionContext(id, localClient))
                using (var proxyContext = new HttpProxyConnectionContext(tcpContext))
                {
                    // Keep-alive cycle: one request after another until the client leaves or a
                    // response closes the connection.
                    while (m_IsStarted && proxyContext.IsConnected)
                    {
                        HttpRequest request;
                        try
                        {
                            // Any exception while reading the next request ends the connection
                            // without logging. The using blocks still dispose both contexts.
                            request = new HttpRequest(proxyContext.LocalStream);
                        }
                        catch (Exception)
                        {
                            return;
                        }

                        // A fresh FilteringContext for each request, carrying the connection id
                        // and the client's remote endpoint.
                        var filteringContext = new FilteringContext(id, request, (IPEndPoint)localClient.Client.RemoteEndPoint);
                        ProcessRequest(request, proxyContext, filteringContext);
                        // A request not marked keep-alive ends the loop after its response.
                        if (!request.IsKeepAlive)
                        {
                            return;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("TCP id={0} Error processing http connection: {1}", id, e);
            }
        }
    }
}
