/*
 * Starts a local InspectorServer that signs its answers with a given key and offers one filter
 * list, and calls ServiceClient against it. The first test uses the same key on both sides and
 * checks the list, its version and its rules. The second signs with a different key and expects an
 * AuthenticationException at the bottom of whatever exception the client throws.
 */
using System;
using System.Linq;
using System.Security.Authentication;
using InspectorService;
using NUnit.Framework;
using ValbeTor.TrafInsp.Domain.Client;

namespace Sollenix.Tests.Gateway
{
    /// <summary>
    /// The plug-in's filter-list client as its application service makes it (this machine's service URL and the
    /// "open-api" key), against the filter-service stand-in: the lists it offers, a list's version and rules,
    /// and the answer signature the client checks.
    /// </summary>
    [TestFixture]
    public class FilterServiceClientTests
    {
        /// <summary>
        /// StartServer appends the trailing slash to form the server's prefix, while the client
        /// gets the url without it.
        /// </summary>
        private const string ServiceUrl = "http://localhost:25001";

        /// <summary>
        /// A fixed value, so the TimeUpdated that comes back can be compared for exact equality.
        /// </summary>
        private static readonly DateTime Updated = new DateTime(2026, 5, 6, 7, 8, 9);

        /// <summary>
        /// The key signs the server's answers; each test disposes the server with using.
        /// </summary>
        private static InspectorServer StartServer(string key)
        {
            return new InspectorServer(ServiceUrl + "/", key, new[]
            {
                new FilterList { FilterId = 7, Name = "Ads", Description = "Ad servers", Version = "2.0.0.1", TimeUpdated = Updated, Rules = new[] { "||ads.example^", "@@||ads.example/ok^" }.ToList() }
            });
        }

        [Test]
        public void Client_ReadsTheListsAVersionAndTheRules_OfSignedAnswers()
        {
            using (StartServer("open-api"))
            {
                var client = new ServiceClient(ServiceUrl, "open-api", 1, "licence", 30);

                var lists = client.GetFilters();
                Assert.AreEqual(7, lists.FilterInfoList.Single().FilterId);
                Assert.AreEqual("Ads", lists.FilterInfoList[0].Name);

                var version = client.CheckFilterVersion(7);
                Assert.AreEqual("2.0.0.1", version.Version);
                // Exact equality means TimeUpdated comes through the service down to the second.
                Assert.AreEqual(Updated, version.TimeUpdated);

                var filter = client.GetFilter(7);
                Assert.AreEqual(new[] { "||ads.example^", "@@||ads.example/ok^" }, filter.Rules);
            }
        }

        [Test]
        public void Client_RefusesAnAnswerSignedWithAnotherKey()
        {
            using (StartServer("another-key"))
            {
                var client = new ServiceClient(ServiceUrl, "open-api", 1, "licence", 30);
                // Assert.Catch accepts any exception type, and GetBaseException unwraps the inner
                // exceptions down to the innermost one, which must be AuthenticationException.
                var error = Assert.Catch(() => client.GetFilters());
                Assert.IsInstanceOf<AuthenticationException>(error.GetBaseException());
            }
        }
    }
}
