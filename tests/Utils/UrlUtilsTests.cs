/*
 * Checks UrlUtils' parsing helpers on fixed URLs: the third-party judgment between a request and
 * its referrer, reading host, domain, path and query, a query built from a dictionary reading back
 * unchanged, and domain suffix matching.
 */
using System.Collections.Generic;
using NUnit.Framework;
using SolleNix.Utils.Network;

namespace Sollenix.Tests.Utils
{
    [TestFixture]
    public class UrlUtilsTests
    {
        /// <summary>
        /// A different registrable domain is third party, a www subdomain of the same one is not,
        /// and an unparsable referrer gives null.
        /// </summary>
        [TestCase("https://ads.tracker.example/x.js", "https://news.example/", true)]
        [TestCase("https://news.example/a.js", "https://www.news.example/", false)]
        [TestCase("https://news.example/a", "not a url", null)]
        public void ThirdPartyRequestIsJudgedByTheRegistrableLabels(string request, string referrer, bool? expected)
        {
            Assert.AreEqual(expected, UrlUtils.IsThirdPartyRequest(request, referrer));
        }

        [Test]
        public void HostDomainAndQueryAreRead()
        {
            const string url = "https://www.example.org/path/page?name=a%20b&empty&x=1#frag";
            Assert.AreEqual("www.example.org", UrlUtils.GetHost(url));
            Assert.AreEqual("example.org", UrlUtils.GetDomainName(url));
            Assert.AreEqual("https://www.example.org/path/page", UrlUtils.GetUrlWithoutQuery(url));
            var query = UrlUtils.GetQueryParameters(url);
            // %20 decodes to a space, and a key with no '=' reads as an empty value.
            Assert.AreEqual("a b", query["name"]);
            Assert.AreEqual(string.Empty, query["empty"]);
            Assert.AreEqual("1", query["x"]);
        }

        [Test]
        public void QueryBuiltFromParametersReadsBack()
        {
            var parameters = new Dictionary<string, string> { { "rule", "||ads.example^$third-party" }, { "q", "a&b=c" } };
            string query = UrlUtils.DictionaryToQuery(parameters);
            // The values hold &, = and $, so DictionaryToQuery must escape them and
            // GetQueryParameters unescape them for the round trip to hold.
            CollectionAssert.AreEquivalent(parameters, UrlUtils.GetQueryParameters("https://h.example/?" + query));
        }

        [Test]
        public void SubdomainMatchesOnlyAtALabelBoundary()
        {
            Assert.IsTrue(UrlUtils.IsDomainOrSubDomain("ads.example.com", new[] { "example.com" }));
            // badexample.com ends with example.com as text but not after a dot, so it must not
            // match.
            Assert.IsFalse(UrlUtils.IsDomainOrSubDomain("badexample.com", new[] { "example.com" }));
        }
    }
}
