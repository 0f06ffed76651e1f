/*
 * Exercises the crash-report service end to end against a local HTTP server that records POST
 * requests. A helper points the reporter at that server through an environment variable, runs one
 * action on a freshly built reporter and then clears the variable. Each test parses the single
 * recorded body as JSON. The reporter is a subclass that adds a crash-type tag, and its
 * configuration supplies fixed product, user and log-directory values that the assertions look for
 * in the report.
 */
namespace Sollenix.Tests.CrashReporter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json.Linq;
    using NUnit.Framework;
    using SolleNix.CrashReporter;
    using SolleNix.CrashReporter.Service;
    using StandInServers;

    [TestFixture]
    public class CrashReportServiceTests
    {
        [Test]
        public void AbortSendsTheReportBuiltFromTheExceptionWithTheLogDirectories()
        {
            using (var server = new HttpPostServer())
            {
                // AbortWithException posts the report during the call, so the server already holds
                // exactly one request when Single reads it.
                Send(server, service => service.AbortWithException(new InvalidOperationException("boom")));

                var report = JObject.Parse(server.Requests.Single().Body);
                // The path carries the number at the end of the configured DSN, 48, while the host
                // is the test server's, taken from the environment variable.
                Assert.AreEqual("/api/48/store/", server.Requests.Single().Path);
                // Release, level, logger and the user fields mirror the Configuration values, and
                // crash_type comes from the OnTagsAdding override.
                Assert.AreEqual("7.1.0", (string)report["release"]);
                Assert.AreEqual("error", (string)report["level"]);
                Assert.AreEqual("service", (string)report["logger"]);
                Assert.AreEqual("user-1", (string)report["user"]["id"]);
                Assert.AreEqual("user@mail.example", (string)report["user"]["email"]);
                Assert.AreEqual("service", (string)report["tags"]["crash_type"]);
                // Each LogDirectories entry appears under extra, keyed by its name.
                Assert.AreEqual("C:\\logs\\service", (string)report["extra"]["ServiceLogs"]);
            }
        }

        [Test]
        public void OnDemandSendsNothingUntilTheUserSendsAndThenWithoutLogsWhenNotAllowed()
        {
            using (var server = new HttpPostServer())
            {
                Send(server, service =>
                {
                    service.HandleOnDemand(new InvalidOperationException("boom"));
                    // HandleOnDemand on its own posts nothing; the report waits for
                    // HandleCrashReport.
                    Assert.IsEmpty(server.Requests);
                    // The text and email given here replace the message and the configured email
                    // in the report, and with the second flag false no log directories are
                    // attached.
                    Assert.AreEqual(SendState.Sended, service.HandleCrashReport(true, false, "it froze", "other@mail.example"));
                });

                var report = JObject.Parse(server.Requests.Single().Body);
                Assert.AreEqual("it froze", (string)report["message"]);
                Assert.AreEqual("other@mail.example", (string)report["user"]["email"]);
                Assert.IsNull(report["extra"]?["ServiceLogs"]);
            }
        }

        private static void Send(HttpPostServer server, Action<ServiceCrashReporter> act)
        {
            // The variable is process-wide, so it is reset in finally even if the action throws,
            // leaving it unset for later tests.
            Environment.SetEnvironmentVariable("SHARPRAVEN_SERVER_URL", server.BaseUrl);
            try
            {
                act(new ServiceCrashReporter(new Configuration()));
            }
            finally
            {
                Environment.SetEnvironmentVariable("SHARPRAVEN_SERVER_URL", null);
            }
        }

        /// <summary>A subclass as 031's SolleNixCrashReportService is (tags added), aborting on a crash.</summary>
        public class ServiceCrashReporter : ProgramCrashReportService
        {
            /// <summary>
            /// Passes the Service and Abort crash types to the base service together as one flag
            /// value.
            /// </summary>
            public ServiceCrashReporter(IProgramConfigurationService configuration)
                : base(configuration, CrashType.Service | CrashType.Abort)
            {
            }

            protected override void OnTagsAdding(Dictionary<string, string> tags) => tags["crash_type"] = "service";
        }

        /// <summary>
        /// Supplies the values the report is built from: the DSN, version, user, level, logger and
        /// the log directories checked above.
        /// </summary>
        internal class Configuration : IProgramConfigurationService
        {
            public string ServiceProcessName => "JalroNor";
            public string ApplicationId => "app-1";
            public string PrivacyLink => null;
            public string ProductVersion => "7.1.0";
            public string ProductName => "Sollenix";
            public string SentryDsnUrl => "https://key@crash.example/48";
            public List<Type> IgnorableExceptionTypes => new List<Type>();
            public string UserId => "user-1";
            public string User => "user";
            public string UserEmail => "user@mail.example";
            public double CrashReportControlWidth => 400;
            public string AttributeDateFormat => "s";
            public string Logger => "service";
            public string CrashAttributeLevel => "error";
            public string MachineName => "host";
            public string OsName => "windows";
            public string CurrentCulture => "en-US";
            public string CrashReportFolder => "Crashes";
            public string UiProcessName => "Sollenix";
            public string CrashesDirectoryLocation => null;
            /// <summary>
            /// A new dictionary is built on each read, so changing a returned one does not affect
            /// what later reads return.
            /// </summary>
            public Dictionary<string, string> LogDirectories => new Dictionary<string, string> { { "ServiceLogs", "C:\\logs\\service" } };
            public string ShownVersion => "7.1";
            public string SentryDumpApiUrl => null;
            public void SetUnhandledExceptionConfiguration(UnhandledExceptionConfiguration configuration) { }
            public string GetCommonSettings() => null;
            public string GetMiniDumpFilePath() => null;
            public string GetSettingsDumpFilePath() => null;
            public string GetCrashInfoFilePath() => null;
        }
    }
}
