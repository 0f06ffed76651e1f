/*
 * Captures one crash report through ExtendedRavenClient and checks, field by field, the JSON body
 * that a local HTTP server receives. SHARPRAVEN_SERVER_URL sends the request to that server
 * instead of the DSN's host. It is cleared in finally, so later tests don't post to a disposed
 * server.
 */
namespace Sollenix.Tests.Installer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json.Linq;
    using NUnit.Framework;
    using SolleNix.CrashReporter;
    using SolleNix.CrashReporter.Client;
    using StandInServers;

    [TestFixture]
    public class CrashReporterClientTests
    {
        [Test]
        public void ReportCarriesTheCrashAttributesAndTheUsersEmail()
        {
            using (var server = new HttpPostServer())
            {
                Environment.SetEnvironmentVariable("SHARPRAVEN_SERVER_URL", server.BaseUrl);
                string id;
                try
                {
                    // The DSN's last path segment, 7, becomes the project id in the store path
                    // checked below as /api/7/store/.
                    var client = new ExtendedRavenClient("https://public@crash.example/7");
                    var crashInfo = new CrashInfo
                    {
                        Message = "the window froze",
                        Email = "user@mail.example",
                        CrashAttributes = new CrashAttributes
                        {
                            EventId = "0123456789abcdef0123456789abcdef",
                            Level = "fatal",
                            Release = "7.1.0",
                            Timestamp = "2026-01-02T03:04:05",
                            User = new ExtendedSentryUser { Id = "app-1", Email = "configured@mail.example" },
                            Tags = new Dictionary<string, string> { { "crash_type", "ui" } },
                            Extra = new Dictionary<string, string> { { "culture", "en-US" } }
                        }
                    };

                    // CreateJsonPacket builds the packet from CrashInfo and Capture posts it; the
                    // returned id only has to be non-empty.
                    id = client.Capture(client.CreateJsonPacket(crashInfo));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("SHARPRAVEN_SERVER_URL", null);
                }

                // Single fails on zero or several requests, so the report must go out exactly
                // once.
                var request = server.Requests.Single();
                Assert.AreEqual("/api/7/store/", request.Path);
                Assert.IsNotEmpty(id);
                var report = JObject.Parse(request.Body);
                Assert.AreEqual("the window froze", (string)report["message"]);
                Assert.AreEqual("fatal", (string)report["level"]);
                Assert.AreEqual("0123456789abcdef0123456789abcdef", (string)report["event_id"]);
                Assert.AreEqual("7.1.0", (string)report["release"]);
                // The email comes from CrashInfo.Email, not from the attributes' user, while the
                // id still comes from that user, so the two are merged.
                Assert.AreEqual("user@mail.example", (string)report["user"]["email"]);
                Assert.AreEqual("app-1", (string)report["user"]["id"]);
                Assert.AreEqual("ui", (string)report["tags"]["crash_type"]);
                Assert.AreEqual("en-US", (string)report["extra"]["culture"]);
            }
        }
    }
}
