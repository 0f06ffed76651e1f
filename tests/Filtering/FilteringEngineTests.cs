/*
 * Runs the shared filtering manager through its main jobs: blocking requests by URL rules and
 * their exceptions, rewriting HTML pages with content rules, stripping tracking headers in stealth
 * mode, and replacing pages of blacklisted domains under parental control. The manager is a single
 * instance from the service locator, so every test configures it afresh before use. Requests are
 * built from raw Latin-1 text, and all of them carry a news.example.com referer, a cookie and an
 * X-Client-Data header, so any other host is third-party.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using NUnit.Framework;
using Sollenix.Filter;
using Sollenix.Filter.ParentalControl;
using Sollenix.Filter.StealthMode;
using Sollenix.Global.Model.Enums;
using Sollenix.Http.Protocol;

namespace Sollenix.Tests.Filtering
{
    /// <summary>
    /// The filtering engine as the service joins it: FilteringServiceLocator's FilteringManager, configured
    /// with filter rules, filters requests (Rules/RequestFilter) and rewrites HTML pages (Parser/ContentEditor).
    /// </summary>
    [TestFixture]
    public class FilteringEngineTests
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");

        [OneTimeSetUp]
        public void SetLocaleFile()
        {
            // The service points the localization at its locale file before the engine starts.
            if (string.IsNullOrEmpty(Sollenix.Commons.Culture.Localization.LocaleFile))
                Sollenix.Commons.Culture.Localization.LocaleFile = Path.Combine(Path.GetTempPath(), "sollenix-tests.locale");
        }

        /// <summary>
        /// Places all given rules in one ad-blocker filter with id 1 and returns the reconfigured
        /// shared manager.
        /// </summary>
        private static IFilteringManager Configure(params string[] rules)
        {
            var manager = FilteringServiceLocator.FilteringManager;
            manager.Configure(new FilteringConfiguration
            {
                AdBlockerFilters = new Dictionary<int, List<string>> { { 1, new List<string>(rules) } }
            });
            return manager;
        }

        private static FilteringContext Context(string host, string path)
        {
            // The referer, cookie and X-Client-Data header give the stealth-mode test something to
            // strip.
            var request = new HttpRequest(new MemoryStream(Latin1.GetBytes("GET " + path + " HTTP/1.1\r\nHost: " + host + "\r\n" +
                "User-Agent: Mozilla/5.0 (Windows NT 10.0; rv:60.0) Gecko/20100101 Firefox/60.0\r\n" +
                "Referer: http://news.example.com/\r\nCookie: id=1\r\nX-Client-Data: abc\r\n\r\n")));
            return new FilteringContext(request);
        }

        [Test]
        public void RequestIsBlockedByARuleAndLetThroughByItsException()
        {
            var manager = Configure("||ads.example.org^", "@@||ads.example.org/allowed/");
            Assert.IsTrue(manager.IsEnabled);

            var blocked = Context("ads.example.org", "/banner.js");
            // A non-null result means the request was stopped; its output goes to Stream.Null and
            // is discarded.
            Assert.IsNotNull(manager.HttpRequestFilter.FilterRequest(blocked, Stream.Null));
            // The context records which rule fired.
            Assert.AreEqual("||ads.example.org^", blocked.FiredUrlFilterRule.RuleText);

            var excepted = Context("ads.example.org", "/allowed/banner.js");
            // The exception rule wins for paths under /allowed/, and the context records it as the
            // whitelist rule that fired.
            Assert.IsNull(manager.HttpRequestFilter.FilterRequest(excepted, Stream.Null));
            Assert.IsTrue(excepted.FiredWhiteListFilterRule.IsWhiteListRule);

            // A host that no rule mentions passes with null.
            Assert.IsNull(manager.HttpRequestFilter.FilterRequest(Context("news.example.com", "/story.js"), Stream.Null));
        }

        [Test]
        public void HtmlPageIsRewrittenByTheContentRules()
        {
            // The $$ rule removes matching elements from the HTML source, and the ## rule is an
            // element-hiding rule for the page.
            var manager = Configure("news.example.com$$div[id=\"ad\"]", "news.example.com##.banner");
            var context = Context("news.example.com", "/index.html");
            // The page request itself matches no blocking rule.
            Assert.IsNull(manager.HttpRequestFilter.FilterRequest(context, Stream.Null));

            const string page = "<html><head><title>News</title></head><body><div id=\"ad\">Buy now</div><p>Story</p></body></html>";
            // The page is ASCII, so its character count equals its byte length in Content-Length.
            var response = new HttpResponse(new MemoryStream(Latin1.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/html; charset=utf-8\r\n" +
                "Content-Length: " + page.Length + "\r\n\r\n" + page)));
            var output = new MemoryStream();

            // True means a rewritten response was written to output.
            Assert.IsTrue(manager.HttpResponseFilter.FilterResponse(context, response, output));
            var rewritten = Latin1.GetString(output.ToArray());
            StringAssert.DoesNotContain("Buy now", rewritten);
            StringAssert.Contains("<p>Story</p>", rewritten);
            // Besides removing the ad div, the rewrite injects a content script that the page
            // loads from the local API path.
            StringAssert.Contains("/sollenix-ajax-api/injections/content-script.js", rewritten);
            Assert.IsTrue(context.IsPageFiltered);
        }

        [Test]
        public void StealthModeStripsTrackingHeadersUnlessAStealthExceptionMatches()
        {
            var manager = FilteringServiceLocator.FilteringManager;
            manager.Configure(new FilteringConfiguration
            {
                AdBlockerFilters = new Dictionary<int, List<string>> { { 1, new List<string> { "@@||trusted.example.org^$stealth" } } },
                StealthModeConfiguration = new StealthModeConfiguration
                {
                    SendDoNotTrackHeader = true, RemoveXClientDataHeader = true, BlockThirdPartyCookies = true,
                    RemoveReferrerFromThirdPartyRequests = true, BlockFirstPartyCookies = true, BlockFirstPartyCookiesMin = 10
                }
            });

            var tracked = Context("tracker.example.org", "/pixel.gif");
            Assert.IsNull(manager.HttpRequestFilter.FilterRequest(tracked, Stream.Null));
            var headers = tracked.Request.Headers;
            // Every enabled option is applied to the third-party tracker request: DNT is set to 1,
            // X-Client-Data is removed, and the cookie and referer are dropped.
            Assert.AreEqual("1", headers.GetHeader("DNT"));
            Assert.IsFalse(headers.ContainsKey("X-Client-Data"));
            Assert.IsFalse(headers.ContainsKey("Cookie"));
            Assert.IsFalse(headers.ContainsKey("Referer"));
            // The context lists the options it applied as flags.
            Assert.AreEqual(StealthModeOption.SendingDoNotTrackHeader | StealthModeOption.RemovingXClientDataHeader |
                            StealthModeOption.BlockingCookies | StealthModeOption.HidingReferrer, tracked.AppliedStealthModeOptions);

            var trusted = Context("trusted.example.org", "/pixel.gif");
            Assert.IsNull(manager.HttpRequestFilter.FilterRequest(trusted, Stream.Null));
            Assert.IsTrue(trusted.Request.Headers.ContainsKey("Cookie"));
            // The $stealth exception turns every stealth option off for this host.
            Assert.AreEqual(StealthModeOption.None, trusted.AppliedStealthModeOptions);

            // First-party cookies with a lifetime period are kept, but live no longer than the period.
            var own = Context("news.example.com", "/story.html");
            Assert.IsNull(manager.HttpRequestFilter.FilterRequest(own, Stream.Null));
            Assert.IsTrue(own.Request.Headers.ContainsKey("Cookie"));
            own.Response = new HttpResponse(new MemoryStream(Latin1.GetBytes("HTTP/1.1 200 OK\r\n" +
                "Set-Cookie: id=2; Expires=Wed, 21 Oct 2099 07:28:00 GMT; Path=/\r\nContent-Length: 0\r\n\r\n")));
            manager.StealthModeFilter.TransformResponse(own);
            // Expires is replaced by Max-Age, with BlockFirstPartyCookiesMin of 10 applied as 10 ×
            // 60 = 600 seconds.
            Assert.AreEqual("id=2; Path=/; Max-Age=600", own.Response.Headers.GetHeader("Set-Cookie"));
        }

        [Test]
        public void ParentalControlBlocksAPageOfABlacklistedDomain()
        {
            var manager = FilteringServiceLocator.FilteringManager;
            manager.Configure(new FilteringConfiguration
            {
                ParentalControlConfiguration = new ParentalControlConfiguration
                {
                    SensitivityLevel = 13, Blacklist = new List<string> { "adult.example.org" }, ManagedUsers = new List<string> { "child" }
                }
            });

            const string page = "<html><body>Adult content</body></html>";
            // Filters a page request for the given host and returns the rewritten page, or null
            // when the response filter leaves it alone.
            string Filter(string host)
            {
                var context = Context(host, "/");
                Assert.IsNull(manager.HttpRequestFilter.FilterRequest(context, Stream.Null));
                var response = new HttpResponse(new MemoryStream(Latin1.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/html\r\n" +
                    "Content-Length: " + page.Length + "\r\n\r\n" + page)));
                var output = new MemoryStream();
                return manager.HttpResponseFilter.FilterResponse(context, response, output) ? Latin1.GetString(output.ToArray()) : null;
            }

            var blocked = Filter("adult.example.org");
            Assert.IsNotNull(blocked);
            StringAssert.DoesNotContain("Adult content", blocked);
            // The replacement page names the blocked host.
            StringAssert.Contains("adult.example.org", blocked);
            // A domain not on the blacklist is not rewritten.
            Assert.IsNull(Filter("news.example.com"));
        }
    }
}
