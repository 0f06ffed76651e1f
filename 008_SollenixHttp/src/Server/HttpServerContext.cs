/*
 * Wraps one accepted server connection for a request handler. Creating it reads the incoming
 * request at once, and the Request, Response, IsValid and client properties then read straight
 * from that connection. A string-keyed dictionary holds per-request values that handlers can share
 * through the indexer.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using Sollenix.Commons.Network;
using Sollenix.Http.Server.Https;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using Sollenix.Http.Protocol;

namespace Sollenix.Http.Server
{
    public class HttpServerContext
    {
        readonly ServerConnection m_Connection;

        readonly Dictionary<String, Object> m_Data = new Dictionary<string, object>();

        internal HttpServerContext(ServerConnection connection)
        {
            m_Connection = connection;
            // The request is read in the constructor, so Request and IsValid already hold the
            // parsed result once the context exists.
            m_Connection.ReadIncomingRequest();
        }

        public HttpRequest Request
        {
            get
            {
                return m_Connection.Request;
            }
        }

        public HttpResponse Response
        {
            get
            {
                return m_Connection.Response;
            }
        }

        public Boolean IsValid
        {
            get
            {
                return m_Connection.IsValid;
            }
        }

        public Boolean IsSslConnection
        {
            get
            {
                // SSL is judged only by the connection's runtime type.
                return m_Connection is HttpsServerConnection;
            }
        }

        public byte[] BytesRead
        {
            get
            {
                // An invalid request returns the raw bytes the connection received. A valid one is
                // rebuilt by encoding the request's string form.
                if (!IsValid)
                {
                    return m_Connection.BytesRead;
                }
                return HttpUtils.DefaultHttpEncoding.GetBytes(Request.ToString());
            }
        }

        public Object this[String key]
        {
            get
            {
                Object value;
                // TryGetValue leaves value null for an unknown key, so a missing key reads as null
                // instead of throwing.
                m_Data.TryGetValue(key, out value);
                return value;
            }
            set
            {
                // Assigning to an existing key overwrites its value.
                m_Data[key] = value;
            }
        }

        internal TcpClient InnerClient
        {
            get
            {
                return m_Connection.LocalClient;
            }
        }

        internal TcpClient RemoteClient
        {
            get
            {
                return m_Connection.RemoteClient;
            }
        }
    }
}
