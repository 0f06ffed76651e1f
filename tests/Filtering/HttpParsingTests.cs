/*
 * Tests that read raw HTTP text into request and response objects: the request line, headers, user
 * agent and url forms, the rejection of malformed requests, and body decoding. Wire turns a string
 * into a byte stream, and ReadBody drains a decoded body back into text. Each test builds its
 * objects from Wire, then compares their fields or their decoded bodies with the literal it
 * started from.
 */
using System.IO;
using System.Net;
using System.Text;
using NUnit.Framework;
using Sollenix.Filter.Http;
using Sollenix.Http.Protocol;

namespace Sollenix.Tests.Filtering
{
    /// <summary>
    /// The HTTP model the filter and the proxy read the wire with (008 Sollenix.Http.Protocol).
    /// </summary>
    [TestFixture]
    public class HttpParsingTests
    {
        private static MemoryStream Wire(string text)
        {
            // Latin-1 maps each character from 0 to 255 to one byte, so the stream holds exactly
            // the bytes of the literal, CR LF included.
            return new MemoryStream(Encoding.GetEncoding("iso-8859-1").GetBytes(text));
        }

        private static string ReadBody(Stream stream)
        {
            // Disposing the reader also disposes the stream passed in, so a body stream can be
            // read only once.
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            {
                return reader.ReadToEnd();
            }
        }

        [Test]
        public void RequestLineHeadersAndAgentAreParsed()
        {
            // The request line carries an absolute url, and the blank line after Referer ends the
            // headers; with no Content-Length or Transfer-Encoding header, HasEntityBody must be
            // false.
            var request = new HttpRequest(Wire("GET http://www.example.org/ads/banner.gif?size=1 HTTP/1.1\r\n" +
                                               "Host: www.example.org\r\n" +
                                               "User-Agent: Mozilla/5.0 (Windows NT 6.1; rv:52.0) Gecko/20100101 Firefox/52.0\r\n" +
                                               "Referer: http://news.example.org/\r\n\r\n"));
            Assert.AreEqual("GET", request.Method);
            Assert.AreEqual("http://www.example.org/ads/banner.gif?size=1", request.RequestUrl);
            Assert.AreEqual("www.example.org", request.Host);
            Assert.AreEqual("http://news.example.org/", request.Referer);
            // AreSame checks reference identity, so the parsed agent must yield the shared static
            // Browser instance, not an equal copy.
            Assert.AreSame(Browser.FIREFOX, request.Agent.Browser);
            Assert.IsFalse(request.HasEntityBody);
            // For an absolute url on the request line, RawUrl keeps the whole url, scheme
            // included.
            Assert.AreEqual("http://www.example.org/ads/banner.gif?size=1", request.RawUrl);

            // The url without scheme that the filtering context prefixes: host and path of a relative
            // request line, host and port of a CONNECT.
            Assert.AreEqual("www.example.org/a?b=1", new HttpRequest(Wire("GET /a?b=1 HTTP/1.1\r\nHost: www.example.org\r\n\r\n")).RawUrl);
            Assert.AreEqual("www.example.org:443", new HttpRequest(Wire("CONNECT www.example.org:443 HTTP/1.1\r\nHost: www.example.org:443\r\n\r\n")).RawUrl);
        }

        [TestCase("GET http://www.example.org/ HTTP/1.1\r\n\r\n")]
        [TestCase("FETCH http://www.example.org/ HTTP/1.1\r\nHost: www.example.org\r\n\r\n")]
        [TestCase("GET\r\nHost: www.example.org\r\n\r\n")]
        [TestCase("\r\n\r\n")]
        public void MalformedRequestsAreProtocolViolations(string wire)
        {
            // No host, an unknown method, a request line without uri and version, an empty request.
            Assert.Throws<ProtocolViolationException>(() => new HttpRequest(Wire(wire)));
        }

        [Test]
        public void ChunkedAndFixedLengthBodiesAreDecoded()
        {
            // Chunk sizes are hex: 6 covers "<html>", b (11) covers "hello world", 7 covers
            // "</html>", and the 0 chunk ends the body, giving 24 decoded characters.
            var chunked = new HttpResponse(Wire("HTTP/1.1 200 OK\r\nContent-Type: text/html\r\nTransfer-Encoding: chunked\r\n\r\n" +
                                                "6\r\n<html>\r\nb\r\nhello world\r\n7\r\n</html>\r\n0\r\n\r\n"));
            Assert.AreEqual(200, chunked.StatusCode);
            Assert.AreEqual("<html>hello world</html>", ReadBody(chunked.DecodingStream));

            // With Content-Length 5 the decoding stream stops after "short" and leaves "TRAILING"
            // unread; an HTTP/1.0 status line is read the same way.
            var fixedLength = new HttpResponse(Wire("HTTP/1.0 404 Not Found\r\nContent-Length: 5\r\n\r\nshortTRAILING"));
            Assert.AreEqual(404, fixedLength.StatusCode);
            Assert.AreEqual("short", ReadBody(fixedLength.DecodingStream));
        }
    }
}
