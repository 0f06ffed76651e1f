/*
 * Runs an HttpListener on loopback that answers two requests, then sends a POST and a GET through
 * SafebrowsingRequestCallback.OnRequest and checks the status and body it returns. The server
 * thread echoes the method and request body, with status 200 for /lookup and 404 for any other
 * path. The test passes only if the thread has answered both requests and ended.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sollenix.Service.Core;

namespace Sollenix.Tests.Found
{
    /// <summary>
    /// The service's callback that carries the core's HTTP requests (safebrowsing lookups) through the utils'
    /// HttpUtils.GetWebResponse: the answer's status and body go back to the core, an HTTP error as its status.
    /// </summary>
    [TestFixture]
    public class ServiceRequestCallbackTests
    {
        [Test]
        public void CoreRequest_IsSentWithItsBody_AndAnswersWithStatusAndBody()
        {
            // Binding to port 0 lets the system pick a free port; the listener is stopped at once
            // so HttpListener can claim the port through its prefix.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string prefix = "http://127.0.0.1:" + port + "/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                var server = new Thread(() =>
                {
                    // Exactly two iterations, one for each OnRequest call below; a third call
                    // would find no one answering.
                    for (int i = 0; i < 2; i++)
                    {
                        var context = listener.GetContext();
                        // The body is read in full before the reply so the echo can include it;
                        // the GET has an empty body.
                        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        context.Response.StatusCode = context.Request.Url.AbsolutePath == "/lookup" ? 200 : 404;
                        byte[] answer = Encoding.UTF8.GetBytes(context.Request.HttpMethod + " " + body);
                        context.Response.OutputStream.Write(answer, 0, answer.Length);
                        context.Response.Close();
                    }
                });
                server.Start();

                var callback = new SafebrowsingRequestCallback();
                uint status = callback.OnRequest("POST", prefix + "lookup", Encoding.UTF8.GetBytes("hash-1"), out byte[] response);
                // The GET sends a null body and discards the response bytes; only its status is
                // checked.
                uint missing = callback.OnRequest("GET", prefix + "other", null, out byte[] _);

                // Join confirms both requests were answered and the thread ended within 5 s.
                Assert.IsTrue(server.Join(5000));
                Assert.AreEqual(200u, status);
                Assert.AreEqual("POST hash-1", Encoding.UTF8.GetString(response));
                Assert.AreEqual(404u, missing);
            }
        }
    }
}
