/*
 * Runs RestClient's Get and Post against a local HttpListener that SetUp starts on a free loopback
 * port for each test, with Serve answering on a pool thread. Serve stores each request's body and
 * content type in fields before writing the response, so the tests can read them once the client
 * call returns. TearDown closes the listener, which ends Serve's loop.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using NUnit.Framework;
using SolleNix.Utils.Rest;

namespace Sollenix.Tests.Utils
{
    [TestFixture]
    public class RestClientTests
    {
        public class Reply
        {
            public string Name { get; set; }

            public int Count { get; set; }
        }

        /// <summary>
        /// Subclass only to reach the protected Get and Post helpers, passing null as their third
        /// argument.
        /// </summary>
        private class TestClient : RestClient
        {
            public Reply GetReply(string baseUrl, string path, params object[] args) => Get<Reply>(baseUrl, path, null, args);

            public string PostText(string url, string format, params object[] args) => Post<string>(url, format, null, args);
        }

        private HttpListener listener;
        private string baseUrl;
        private string lastBody;
        private string lastContentType;

        [SetUp]
        public void SetUp()
        {
            // Port 0 makes the OS pick a free port, which is read back and then released so
            // HttpListener can claim it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            baseUrl = $"http://localhost:{port}/";
            listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            Task.Run(Serve);
        }

        [TearDown]
        public void TearDown()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // GetContext blocks until a request arrives; once TearDown closes the listener
                    // it throws, and returning here ends the thread.
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    lastBody = reader.ReadToEnd();
                }

                lastContentType = context.Request.ContentType;
                string path = context.Request.Url.AbsolutePath;
                // Only /items/7 and /echo get a body: /echo answers "got " plus the request body,
                // and any other path gets an empty 404.
                string reply = path == "/items/7" ? "{\"Name\":\"seven\",\"Count\":7}" : path == "/echo" ? "got " + lastBody : null;
                context.Response.StatusCode = reply == null ? 404 : 200;
                var bytes = Encoding.UTF8.GetBytes(reply ?? string.Empty);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        [Test]
        public void GetReadsJsonIntoTheReplyType()
        {
            var reply = new TestClient().GetReply(baseUrl, "items/{0}", 7);
            Assert.AreEqual("seven", reply.Name);
            Assert.AreEqual(7, reply.Count);
        }

        [Test]
        public void PostWritesTheBodyFromItsFormat()
        {
            // Doubled braces are literal in the composite format, so 3 and "x" yield
            // {"id":3,"name":"x"}.
            var reply = new TestClient().PostText(baseUrl + "echo", "{{\"id\":{0},\"name\":\"{1}\"}}", 3, "x");
            Assert.AreEqual("{\"id\":3,\"name\":\"x\"}", lastBody);
            StringAssert.StartsWith("application/json", lastContentType);
            Assert.AreEqual("got " + lastBody, reply);
        }

        [Test]
        public void FailedRequestNamesTheUrlWithoutItsQuery()
        {
            // Assert.Throws needs the exact type Exception; the apostrophe after "missing" shows
            // that the URL in the message ends at the path.
            var error = Assert.Throws<Exception>(() => new TestClient().GetReply(baseUrl, "missing?token={0}", "secret"));
            StringAssert.Contains(baseUrl + "missing'", error.Message);
            // Only the text before " has failed" must lack the query.
            StringAssert.DoesNotContain("token=secret", error.Message.Split(new[] { " has failed" }, StringSplitOptions.None)[0]);
        }
    }
}
