/*
 * Tests that start the servlet server on a loopback connector, send raw GET requests over TCP and
 * check status lines, headers and bodies. ServletServer only attaches the connector. Send opens a
 * connection, writes one request and reads until the server closes it. Each test maps servlets to
 * path patterns, starts the server, queries it and stops it in finally, so the listener is
 * released even when an assertion fails.
 */
using System.IO;
using System.Net.Sockets;
using System.Text;
using NUnit.Framework;
using Sollenix.Filter.Assistant;
using Sollenix.Filter.Servlets;
using Sollenix.Http.Server;

namespace Sollenix.Tests.Filtering
{
    /// <summary>
    /// The servlet server of 008 (Sollenix.Http.Server) answering requests over loopback.
    /// </summary>
    [TestFixture]
    public class HttpServerTests
    {
        /// <summary>
        /// Tests read the port from the connector passed in here, never from the number given to
        /// the base constructor.
        /// </summary>
        private class ServletServer : HttpServer
        {
            public ServletServer(Connector connector) : base(0)
            {
                AddConnector(connector);
            }
        }

        /// <summary>The servlet base as it is: GET and POST get "204 No Content".</summary>
        private class PlainServlet : HttpServlet
        {
        }

        private static string Send(int port, string path)
        {
            using (var client = new TcpClient("127.0.0.1", port))
            {
                var stream = client.GetStream();
                var request = Encoding.ASCII.GetBytes("GET " + path + " HTTP/1.1\r\nHost: 127.0.0.1\r\n\r\n");
                stream.Write(request, 0, request.Length);
                // The timeout is set before the read, so a server that kept the connection open
                // fails the test after 10 s instead of hanging it, because ReadToEnd returns only
                // when the server closes the connection.
                stream.ReadTimeout = 10000;
                return new StreamReader(stream, Encoding.ASCII).ReadToEnd();
            }
        }

        [Test]
        public void MappedServletAnswersAndOtherPathsAreNotFound()
        {
            // With port 0 the tests do not fix a port; they read the bound port from LocalEndPoint
            // once the server has started.
            var connector = new Connector(0);
            var server = new ServletServer(connector);
            server.AddServletWithMapping("/servlet/*", new PlainServlet());
            server.Start();
            try
            {
                var port = connector.LocalEndPoint.Port;

                var answer = Send(port, "/servlet/page?a=1");
                StringAssert.StartsWith("HTTP/1.1 204 No Content\r\n", answer);
                StringAssert.Contains("Server: Sollenix Http Servlet\r\n", answer);

                StringAssert.StartsWith("HTTP/1.1 404 Not Found\r\n", Send(port, "/other"));

                // The mapping is removed while the server runs, and the next request to the same
                // path already gets 404.
                server.DeleteServletWithMapping("/servlet/*");
                StringAssert.StartsWith("HTTP/1.1 404 Not Found\r\n", Send(port, "/servlet/page"));
            }
            finally
            {
                server.Stop();
            }
        }

        [Test]
        public void StaticContentServletServesAssistantResources()
        {
            // The mapping has "*" directly after "assistant", with no slash, while the resource
            // manager gets the same prefix without the star; "/main.js" is the part of the request
            // path after that prefix.
            const string mapping = "/sollenix-ajax-crossdomain-hack/assistant*";
            var resources = new StaticResourceManager("/sollenix-ajax-crossdomain-hack/assistant");
            resources.AddResource("/main.js", "var assistant = 1;");

            var connector = new Connector(0);
            var server = new ServletServer(connector);
            server.AddServletWithMapping(mapping, new StaticContentServlet(resources));
            server.Start();
            try
            {
                var port = connector.LocalEndPoint.Port;

                var found = Send(port, "/sollenix-ajax-crossdomain-hack/assistant/main.js?v=2");
                StringAssert.StartsWith("HTTP/1.1 200 OK\r\n", found);
                // 18 is the ASCII length of "var assistant = 1;": 3 + 1 + 9 + 1 + 1 + 1 + 1 + 1.
                StringAssert.Contains("Content-Length: 18\r\n", found);
                // EndsWith shows the body follows the blank line directly with nothing after it,
                // and that "?v=2" played no part in the lookup.
                StringAssert.EndsWith("\r\n\r\nvar assistant = 1;", found);

                var missing = Send(port, "/sollenix-ajax-crossdomain-hack/assistant/none.css");
                StringAssert.StartsWith("HTTP/1.1 404 Not Found\r\n", missing);
                StringAssert.EndsWith("<html><h1>Not Found</h1></html>", missing);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
