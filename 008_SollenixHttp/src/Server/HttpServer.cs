/*
 * Routes HTTP requests to servlets. Each connector passed to AddConnector reports accepted
 * connections to OnConnectionCreated, which builds an HttpServerContext, serves one request and
 * disposes the connection. The servlet is chosen by request path from one VirtualHost whose
 * mappings can change while requests run, so lookups and edits both take m_SyncRoot. Start and
 * Stop only open and close the connectors already in the list.
 */
using System;
using System.Collections.Generic;
using Sollenix.Commons.Lang;

namespace Sollenix.Http.Server
{
    /// <summary>
    /// HTTP server: its connectors accept clients, each connection's request is read into an
    /// <see cref="HttpServerContext"/> and handled by the servlet whose mapping matches the path.
    /// </summary>
    public class HttpServer
    {
        private readonly List<IConnector> m_Connectors = new List<IConnector>();
        /// <summary>
        /// A single "*" virtual host holds every mapping, and lookup uses only the path, so the
        /// Host header plays no part in routing.
        /// </summary>
        private readonly VirtualHost m_VirtualHost = new VirtualHost("*");
        private readonly object m_SyncRoot = new object();

        protected HttpServer(int port)
        {
            Port = port;
        }

        public int Port { get; private set; }

        protected void AddConnector(IConnector connector)
        {
            connector.ConnectionCreated += OnConnectionCreated;
            m_Connectors.Add(connector);
        }

        public void AddServletWithMapping(string mapping, HttpServlet servlet)
        {
            lock (m_SyncRoot)
            {
                m_VirtualHost.AddMapping(mapping, servlet);
            }
        }

        public void DeleteServletWithMapping(string mapping)
        {
            lock (m_SyncRoot)
            {
                m_VirtualHost.DeleteMapping(mapping);
            }
        }

        public void Start()
        {
            m_Connectors.ForEach(connector => connector.Open());
        }

        public void Stop()
        {
            m_Connectors.ForEach(connector => connector.Close());
        }

        private void OnConnectionCreated(ServerConnection serverConnection)
        {
            // One request per connection: the connection is disposed when HandleRequest returns,
            // even after an error.
            using (serverConnection)
            {
                try
                {
                    HandleRequest(new HttpServerContext(serverConnection));
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed here, so they do not escape onto the
                    // connector's pool thread.
                    Logger.Warn("Error handling request: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Serves the request with the mapped servlet; with none mapped the answer is 404.
        /// </summary>
        protected virtual void HandleRequest(HttpServerContext context)
        {
            // An invalid context gets no response at all, and the connection is simply disposed.
            if (!context.IsValid)
            {
                return;
            }

            HttpServlet servlet;
            lock (m_SyncRoot)
            {
                // Only the absolute path is matched, so the query string does not affect which
                // servlet is chosen.
                servlet = m_VirtualHost.GetServlet(context.Request.RequestUri.AbsolutePath);
            }

            if (servlet == null)
            {
                context.Response.StatusCode = 404;
                context.Response.StatusDescription = "Not Found";
                context.Response.ContentLength = 0;
                // Tells the client this connection will not carry another request.
                context.Response.Connection = "close";
            }
            else
            {
                servlet.ServiceRequest(context);
            }
            // Flushed on both branches, after the servlet has finished.
            context.Response.Flush();
        }
    }
}
