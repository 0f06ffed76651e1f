/*
 * Checks the telemetry of a quiet install against a local HTTP server. With TELEMETRYENABLED set
 * to YES, building the wizard steps leads to one install_done event, and the event's app id is
 * written to the telemetry flag file. With NO, nothing is posted and no flag file appears.
 * SOLLENIX_TELEMETRY_URL is cleared in finally.
 */
namespace Sollenix.Tests.Installer
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using Newtonsoft.Json.Linq;
    using NUnit.Framework;
    using Sollenix.Burn;
    using StandInServers;

    [TestFixture]
    public class InstallerTelemetryTests
    {
        [Test]
        public void InstallWithConsentPostsInstallDoneAndHandsTheIdToTheProgram()
        {
            using (var server = new HttpPostServer())
            {
                Environment.SetEnvironmentVariable("SOLLENIX_TELEMETRY_URL", server.BaseUrl + "/api/v1/event");
                try
                {
                    var engine = BurnHost.NewEngine();
                    engine.StringVariables["TELEMETRYENABLED"] = "YES";
                    engine.StringVariables["PRETTYVERSION"] = "1.2.3";
                    BurnHost.Start(engine, LaunchAction.Install);
                    var navigator = new Navigator();

                    navigator.Steps = BurnHost.CreateSteps(navigator);

                    // The post can arrive after the steps are built, so this polls every 50 ms for
                    // up to 100 rounds, about five seconds, and stops at the first request.
                    for (int i = 0; i < 100 && server.Requests.Count == 0; i++)
                    {
                        Thread.Sleep(50);
                    }
                }
                finally
                {
                    Environment.SetEnvironmentVariable("SOLLENIX_TELEMETRY_URL", null);
                }

                var request = server.Requests.Single();
                Assert.AreEqual("/api/v1/event", request.Path);
                var post = JObject.Parse(request.Body);
                Assert.AreEqual("install_done", (string)post["pageview"]["name"]);
                Assert.AreEqual("WINDOWS", (string)post["app_type"]);
                Assert.AreEqual("1.2.3", (string)post["version"]);
                var appId = (string)post["app_id"];
                // The id is eight characters drawn from a to f and 1 to 9, so it never holds a
                // zero.
                StringAssert.IsMatch("^[abcdef1-9]{8}$", appId);
                Assert.AreEqual(appId, File.ReadAllText(Sollenix.Commons.Settings.Locations.TelemetryEnabledFlagFile));
                // Removing the flag keeps it from failing the no-consent test, which asserts that
                // the file is absent.
                File.Delete(Sollenix.Commons.Settings.Locations.TelemetryEnabledFlagFile);
            }
        }

        [Test]
        public void InstallWithoutConsentSendsNothingAndLeavesNoFlag()
        {
            using (var server = new HttpPostServer())
            {
                Environment.SetEnvironmentVariable("SOLLENIX_TELEMETRY_URL", server.BaseUrl + "/api/v1/event");
                try
                {
                    var engine = BurnHost.NewEngine();
                    engine.StringVariables["TELEMETRYENABLED"] = "NO";
                    BurnHost.Start(engine, LaunchAction.Install);
                    var navigator = new Navigator();

                    navigator.Steps = BurnHost.CreateSteps(navigator);
                    // With no request to wait for, a fixed 300 ms pause is the only window in
                    // which a stray post would be seen.
                    Thread.Sleep(300);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("SOLLENIX_TELEMETRY_URL", null);
                }

                Assert.IsEmpty(server.Requests);
                Assert.IsFalse(File.Exists(Sollenix.Commons.Settings.Locations.TelemetryEnabledFlagFile));
            }
        }
    }
}
