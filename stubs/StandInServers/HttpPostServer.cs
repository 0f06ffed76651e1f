// Stand-in for the web services the product posts to and that are not rebuilt: the crash-report (Sentry)
// server, the user-registration service and the telemetry service. It listens on 127.0.0.1, stores every
// request it receives (method, path, headers, body) in order, and answers 200 with a JSON id, as those
// services acknowledge a stored event; a path given in Responses is answered with that document instead
// (as the configuration server serves its JSON file).
namespace StandInServers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    public sealed class StoredRequest
    {
        public string Method { get; set; }
        public string Path { get; set; }
        public string ContentType { get; set; }
        public Dictionary<string, string> Headers { get; set; }
        public string Body { get; set; }
    }

    public sealed class HttpPostServer : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly List<StoredRequest> m_Requests = new List<StoredRequest>();
        private readonly Thread m_Thread;

        public HttpPostServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + Port;
            m_Listener.Prefixes.Add(BaseUrl + "/");
            m_Listener.Start();
            m_Thread = new Thread(Serve) { IsBackground = true };
            m_Thread.Start();
        }

        public int Port { get; }

        public string BaseUrl { get; }

        public IDictionary<string, string> Responses { get; } = new Dictionary<string, string>();

        public IList<StoredRequest> Requests
        {
            get { lock (m_Requests) return m_Requests.ToArray(); }
        }

        private void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }

                var headers = new Dictionary<string, string>();
                foreach (string key in context.Request.Headers.AllKeys)
                {
                    headers[key] = context.Request.Headers[key];
                }

                var id = Guid.NewGuid().ToString("N");
                lock (m_Requests)
                {
                    m_Requests.Add(new StoredRequest
                    {
                        Method = context.Request.HttpMethod,
                        Path = context.Request.Url.AbsolutePath,
                        ContentType = context.Request.ContentType,
                        Headers = headers,
                        Body = body
                    });
                }

                string document;
                lock (m_Requests)
                {
                    Responses.TryGetValue(context.Request.Url.AbsolutePath, out document);
                }

                var answer = Encoding.UTF8.GetBytes(document ?? "{\"id\":\"" + id + "\"}");
                context.Response.StatusCode = 200;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            m_Listener.Close();
        }
    }
}
