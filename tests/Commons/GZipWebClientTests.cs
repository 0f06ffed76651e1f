using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sollenix.Commons.Network;

namespace Sollenix.Tests.Commons
{
    [TestFixture]
    public class GZipWebClientTests
    {
        [Test]
        public void GzipReplyArrivesDecompressedWithTheDefaultHeaders()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string prefix = "http://127.0.0.1:" + port + "/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                string userAgent = null;
                var server = new Thread(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    userAgent = context.Request.UserAgent;
                    context.Response.AddHeader("Content-Encoding", "gzip");
                    using (var gzip = new GZipStream(context.Response.OutputStream, CompressionMode.Compress))
                    {
                        byte[] body = Encoding.UTF8.GetBytes("filters list");
                        gzip.Write(body, 0, body.Length);
                    }

                    context.Response.Close();
                });
                server.Start();

                string text = new GZipWebClient().DownloadString(prefix + "filters.txt");

                Assert.IsTrue(server.Join(5000));
                Assert.AreEqual("filters list", text);
                StringAssert.StartsWith("Mozilla/5.0", userAgent);
            }
        }
    }
}
