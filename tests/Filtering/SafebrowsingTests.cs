/*
 * Creates a safe-browsing database in a fresh temporary file, fills it from a local list server
 * offering two lists, then looks up three urls. The server is disposed at the end of its using
 * block, and finally releases SQLite's pooled connections before the file is deleted.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using NUnit.Framework;
using Sollenix.Safebrowsing;
using Stubs.Safebrowsing;

namespace Sollenix.Tests.Filtering
{
    /// <summary>
    /// Safe browsing (010): the local DB is created, updated from the list service (the stand-in, reached
    /// through the SafebrowsingServiceUrl setting in app.config) and asked about urls.
    /// </summary>
    [TestFixture]
    public class SafebrowsingTests
    {
        /// <summary>
        /// The port is fixed, so it has to agree with the configured service url; if another
        /// process holds it, the test fails.
        /// </summary>
        private const int LIST_SERVER_PORT = 18731;

        [Test]
        public void UpdateFromTheListServiceThenLookUpUrls()
        {
            // A GUID in the name keeps each run's database apart from any earlier or parallel run.
            var path = Path.Combine(Path.GetTempPath(), "sollenix-sb-" + Guid.NewGuid().ToString("N") + ".db");
            var lists = new Dictionary<string, IEnumerable<string>>
            {
                { SafebrowsingList.SollenixMalwareList.Name, new[] { "malware.invalid/" } },
                { SafebrowsingList.SollenixPhishingList.Name, new[] { "phishing.invalid/login.html" } }
            };
            var wanted = new List<SafebrowsingList> { SafebrowsingList.SollenixMalwareList, SafebrowsingList.SollenixPhishingList };
            try
            {
                using (var server = new SafebrowsingListServer(lists, LIST_SERVER_PORT))
                {
                    server.Start();
                    var api = new SafebrowsingApi(path);
                    api.CheckForUpdates(wanted);
                    // DataRequests above zero shows the update reached the server, so the lookups
                    // below are not passing against an empty database.
                    Assert.Greater(server.DataRequests, 0);

                    // "malware.invalid/" lists a whole host, so any page on it matches, while the
                    // phishing entry is one exact page; a match returns the same list instance.
                    Assert.AreSame(SafebrowsingList.SollenixMalwareList, api.LookupUrl(new Uri("http://malware.invalid/any/page.html"), wanted));
                    Assert.AreSame(SafebrowsingList.SollenixPhishingList, api.LookupUrl(new Uri("http://phishing.invalid/login.html"), wanted));
                    Assert.IsNull(api.LookupUrl(new Uri("http://clean.invalid/"), wanted));
                }
            }
            finally
            {
                // Pooled connections keep the database file open, and deleting it would fail until
                // ClearAllPools closes them.
                SQLiteConnection.ClearAllPools();
                File.Delete(path);
            }
        }
    }
}
