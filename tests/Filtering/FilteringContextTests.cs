/*
 * Builds request filtering contexts from raw HTTP text and checks what they derive: the full URL,
 * third-party status and content type. It also checks how the VPAID filter rewrites XML responses.
 * VAST documents are replaced by an empty VAST 2.0 document and mark the context as blocked, while
 * other XML yields null.
 */
using System.IO;
using System.Text;
using NUnit.Framework;
using Sollenix.Filter;
using Sollenix.Filter.Rules;
using Sollenix.Http.Protocol;

namespace Sollenix.Tests.Filtering
{
    /// <summary>
    /// The filtering context of a request (007 Sollenix.Filter) and the response rewriting that runs on it.
    /// </summary>
    [TestFixture]
    public class FilteringContextTests
    {
        private static MemoryStream Wire(string text)
        {
            // ISO-8859-1 maps each character to one byte, so the text reaches the parser byte for
            // byte.
            return new MemoryStream(Encoding.GetEncoding("iso-8859-1").GetBytes(text));
        }

        private static HttpRequest Request(string path, string referer)
        {
            return new HttpRequest(Wire("GET " + path + " HTTP/1.1\r\nHost: ads.example.org\r\n" +
                                        "User-Agent: Mozilla/5.0 (Windows NT 10.0; rv:60.0) Gecko/20100101 Firefox/60.0\r\n" +
                                        "Cookie: session=1\r\nReferer: " + referer + "\r\n\r\n"));
        }

        [Test]
        public void VastResponseIsEmptiedByTheVpaidFilter()
        {
            var request = Request("/ads/vast.xml", "http://news.example.com/");
            var context = new FilteringContext(request);
            // The URL is rebuilt from the Host header and the path, with an http scheme.
            Assert.AreEqual("http://ads.example.org/ads/vast.xml", context.RequestUrl);
            // The referer's host differs from the request's host, so the request counts as
            // third-party.
            Assert.AreEqual(true, context.IsThirdParty);

            var response = new HttpResponse(Wire("HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\n\r\n"));
            context.Response = response;
            // A text/xml response is one the VPAID filter examines.
            Assert.IsTrue(VpaidFilter.ShouldFilterResponse(request, response, context));

            var vast = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><VAST version=\"3.0\"><Ad id=\"1\"><InLine/></Ad></VAST>");
            Assert.AreEqual("<?xml version=\"1.0\" encoding=\"UTF-8\"?><VAST version=\"2.0\" />", VpaidFilter.FilterResponse(vast, context));
            Assert.IsTrue(context.IsBlockedByVpaidFilter);

            // A non-VAST XML body such as RSS gets null back instead of a replacement.
            Assert.IsNull(VpaidFilter.FilterResponse(Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?><rss version=\"2.0\"><channel><title>News</title></channel></rss>"), context));
        }

        [Test]
        public void RequestWithoutCookiesAndShortBodyPassThrough()
        {
            // No Cookie header: the whitelist cookie lookup finds nothing instead of failing.
            var request = new HttpRequest(Wire("GET /ads/vast.xml HTTP/1.1\r\nHost: ads.example.org\r\n\r\n"));
            var context = new FilteringContext(request);
            Assert.AreEqual("http://ads.example.org/ads/vast.xml", context.RequestUrl);

            // A body shorter than the 70 examined chars is read whole.
            Assert.IsNull(VpaidFilter.FilterResponse(Encoding.UTF8.GetBytes("<rss/>"), context));
            Assert.AreEqual("<?xml version=\"1.0\" encoding=\"UTF-8\"?><VAST version=\"2.0\" />",
                VpaidFilter.FilterResponse(Encoding.UTF8.GetBytes("<VAST version=\"3.0\"/>"), context));
        }

        [Test]
        public void ContentTypeComesFromTheRequestThenTheResponse()
        {
            var script = new FilteringContext(Request("/lib/app.js?v=1", "http://ads.example.org/"));
            // Without a response, the type is taken from the request's .js extension; the query
            // string does not hide it.
            Assert.IsTrue(script.IsContentType(ContentType.Script));
            // The same host in the referer makes this request first-party.
            Assert.AreEqual(false, script.IsThirdParty);

            var page = new FilteringContext(Request("/index", "http://ads.example.org/"));
            Assert.IsTrue(page.IsContentType(ContentType.Other));
            page.Response = new HttpResponse(Wire("HTTP/1.1 200 OK\r\nContent-Type: text/html; charset=utf-8\r\n\r\n"));
            // Once the response says text/html, that type takes over from the request-based Other.
            Assert.IsTrue(page.IsContentType(ContentType.Html));
            // The context then reports that the request filter should run again.
            Assert.IsTrue(page.ShouldReApplyRequestFilter);
        }
    }
}
