/*
 * Starts the local filtering proxy and a plain origin web server on loopback ports chosen by the
 * system, then sends raw proxy requests through the proxy. A page request is forwarded and comes
 * back with the ad div removed. A request matching the URL rule is answered by the proxy itself
 * and never reaches the origin, as the list of request lines the origin saw confirms. The global
 * outgoing proxy is replaced for the test and restored to the system proxy afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sollenix.Commons.Network;
using Sollenix.Filter;
using Sollenix.Filter.Proxy;

namespace Sollenix.Tests.Filtering
{
    /// <summary>
    /// The local filtering HTTP proxy (007 Proxy/HttpProxyServer over FilteringServiceLocator's manager):
    /// started on 127.0.0.1, it forwards requests to a local web server, blocks those a rule matches and
    /// applies the page rules to the responses.
    /// </summary>
    [TestFixture]
    public class FilteringProxyTests
    {
        private const string Page = "<html><head><title>News</title></head><body><div id=\"ad\">Buy now</div><p>Story</p></body></html>";

        /// <summary>A local web server answering every request with the page; it counts the requests it got.</summary>
        private static TcpListener StartOrigin(List<string> received)
        {
            // Port 0 lets the system choose a free port, which callers read from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    // Serves one connection at a time until Stop makes AcceptTcpClient throw
                    // SocketException, which ends the thread.
                    while (true)
                    {
                        using (var client = listener.AcceptTcpClient())
                        {
                            var stream = client.GetStream();
                            var reader = new StreamReader(stream, Encoding.ASCII);
                            string line = reader.ReadLine();
                            lock (received) received.Add(line);
                            // Skips the headers up to the blank line before answering.
                            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                            var answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/html; charset=utf-8\r\n" +
                                "Content-Length: " + Page.Length + "\r\nConnection: close\r\n\r\n" + Page);
                            stream.Write(answer, 0, answer.Length);
                        }
                    }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static string Get(int proxyPort, string url)
        {
            using (var client = new TcpClient("127.0.0.1", proxyPort))
            {
                var stream = client.GetStream();
                // A ten-second timeout turns a stalled proxy into a failure instead of a hang.
                stream.ReadTimeout = 10000;
                // The request line carries the absolute URL, as clients send to a proxy, and
                // Proxy-Connection: close lets ReadToEnd finish when the proxy closes the
                // connection.
                var request = Encoding.ASCII.GetBytes("GET " + url + " HTTP/1.1\r\nHost: " + new System.Uri(url).Host +
                    "\r\nUser-Agent: Mozilla/5.0 (Windows NT 10.0; rv:60.0) Gecko/20100101 Firefox/60.0\r\nProxy-Connection: close\r\n\r\n");
                stream.Write(request, 0, request.Length);
                return new StreamReader(stream, Encoding.UTF8).ReadToEnd();
            }
        }

        [Test]
        public void ProxyForwardsFiltersPagesAndBlocksMatchedRequests()
        {
            if (string.IsNullOrEmpty(Sollenix.Commons.Culture.Localization.LocaleFile))
                Sollenix.Commons.Culture.Localization.LocaleFile = Path.Combine(Path.GetTempPath(), "sollenix-tests.locale");
            GlobalProxy.Proxy = new WebProxy();
            FilteringServiceLocator.FilteringManager.Configure(new FilteringConfiguration
            {
                AdBlockerFilters = new Dictionary<int, List<string>> { { 1, new List<string> { "/banners/*", "127.0.0.1$$div[id=\"ad\"]" } } }
            });

            var received = new List<string>();
            var origin = StartOrigin(received);
            var proxy = new HttpProxyServer(IPAddress.Loopback, 0);
            try
            {
                proxy.Start();
                // The assigned port is read back from the proxy's listening address after Start.
                int proxyPort = ((IPEndPoint)proxy.LocalAddress).Port;
                string site = "http://127.0.0.1:" + ((IPEndPoint)origin.LocalEndpoint).Port;

                string page = Get(proxyPort, site + "/index.html");
                StringAssert.StartsWith("HTTP/1.1 200", page);
                StringAssert.Contains("<p>Story</p>", page);
                StringAssert.DoesNotContain("Buy now", page);

                string blocked = Get(proxyPort, site + "/banners/top.js");
                StringAssert.DoesNotContain("Story", blocked);
                lock (received)
                {
                    // The origin saw the page request in origin form, and the blocked banner
                    // request not at all.
                    CollectionAssert.AreEqual(new[] { "GET /index.html HTTP/1.1" }, received);
                }
            }
            finally
            {
                proxy.Stop();
                origin.Stop();
                GlobalProxy.Proxy = WebRequest.GetSystemWebProxy();
            }
        }
    }
}
