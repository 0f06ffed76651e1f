/*
 * Exercises the installer's registration, crash reporting, startup-flag parsing and
 * affiliate-number helpers. Most tests first call BurnHost.Start, because the helpers read the
 * logger, tracker and engine variables from the shared SollenixBootstrap.Instance it leaves
 * behind. Each variable that points a service at the local HTTP server is cleared in finally, so
 * it can't leak into later tests.
 */
namespace Sollenix.Tests.Installer
{
    using System;
    using System.Globalization;
    using System.Linq;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using Newtonsoft.Json.Linq;
    using NUnit.Framework;
    using Sollenix.Burn;
    using Sollenix.Burn.Commons;
    using Sollenix.Burn.Crash;
    using StandInServers;

    [TestFixture]
    public class InstallerServicesTests
    {
        [Test]
        public void RegistrationPostsTheUserToTheService()
        {
            using (var server = new HttpPostServer())
            {
                Environment.SetEnvironmentVariable("SOLLENIX_REGISTRATION_URL", server.BaseUrl);
                try
                {
                    new ServiceClient().RegisterUser("user+1@mail.example", true, "app42");
                }
                finally
                {
                    Environment.SetEnvironmentVariable("SOLLENIX_REGISTRATION_URL", null);
                }

                var request = server.Requests.Single();
                Assert.AreEqual("POST", request.Method);
                Assert.AreEqual("/api/1.0/register.html", request.Path);
                // The body is form-encoded: '+' becomes %2B, '@' becomes %40 and the consent flag
                // is written as True; the sys_locale value is left unchecked.
                StringAssert.StartsWith("email=user%2B1%40mail.example&marketing_consent=True&app_id=app42&sys_locale=", request.Body);
            }
        }

        [Test]
        public void CrashReportIsBuiltFromTheExceptionAndStored()
        {
            var engine = BurnHost.NewEngine();
            BurnHost.Start(engine, LaunchAction.Install);
            // The tracker's exit code set here shows up in the report as the ': code 1603' suffix
            // of the message and as its fingerprint.
            SollenixBootstrap.Instance.OperationTracker.ExitCode = 1603;
            using (var server = new HttpPostServer())
            {
                Environment.SetEnvironmentVariable("SHARPRAVEN_SERVER_URL", server.BaseUrl);
                bool? handled;
                try
                {
                    handled = new CrashReporter().HandledException(new InvalidOperationException("apply failed"), "it broke");
                }
                finally
                {
                    Environment.SetEnvironmentVariable("SHARPRAVEN_SERVER_URL", null);
                }

                Assert.IsTrue(handled);
                var request = server.Requests.Single();
                // The path and the auth header carry the project and key the reporter is
                // configured with; the variable only changes the server address.
                Assert.AreEqual("/api/YOUR_PROJECT_ID/store/", request.Path);
                StringAssert.Contains("sentry_key=YOUR_SENTRY_KEY", request.Headers["X-Sentry-Auth"]);
                var report = JObject.Parse(request.Body);
                Assert.AreEqual("InvalidOperationException", (string)report["exception"][0]["type"]);
                Assert.AreEqual("apply failed: code 1603", (string)report["message"]);
                Assert.AreEqual("1603", (string)report["fingerprint"][0]);
                Assert.AreEqual("installer", (string)report["tags"]["crash_type"]);
                // Passing a user message sets has_user_message to yes and copies the text into
                // extra.user_message; the release is the engine's bundle version from NewEngine.
                Assert.AreEqual("yes", (string)report["tags"]["has_user_message"]);
                Assert.AreEqual("1.2.3.4", (string)report["release"]);
                Assert.AreEqual("it broke", (string)report["extra"]["user_message"]);
            }
        }

        [Test]
        public void CrashReportOfNoExceptionIsNotSent()
        {
            BurnHost.Start(BurnHost.NewEngine(), LaunchAction.Install);
            Assert.IsNull(new CrashReporter().HandledException(null, null));
        }

        [Test]
        public void StartupFlagsAreReadFromTheArguments()
        {
            BurnHost.Start(BurnHost.NewEngine(), LaunchAction.Install);
            var logger = SollenixBootstrap.Instance.Logger;

            StartupFlags.Initialize(new[] { "setup.exe", "-burn.related.upgrade", "-rnstl", "culture=de-DE", "-UPGRADE" }, logger);
            Assert.IsTrue(StartupFlags.Upgrade);
            Assert.IsTrue(StartupFlags.Reinstall);
            Assert.AreEqual(new CultureInfo("de-DE"), StartupFlags.InstallationCulture);

            // The second call starts from cleared flags, as Reinstall turns false again, and its
            // mixed-case related-upgrade argument doesn't set Upgrade; RawArgs keeps the arguments
            // as given.
            StartupFlags.Initialize(new[] { "setup.exe", "-quiet", "-Burn.Related.Upgrade" }, logger);
            Assert.IsTrue(StartupFlags.Quiet);
            Assert.IsFalse(StartupFlags.Upgrade);
            Assert.IsFalse(StartupFlags.Reinstall);
            Assert.AreEqual(new[] { "setup.exe", "-quiet", "-Burn.Related.Upgrade" }, StartupFlags.RawArgs);
        }

        /// <summary>
        /// Only leading digits count: 123_abc gives 123, while _1 and the empty string have none
        /// and give -1.
        /// </summary>
        [TestCase("123_abc", 123)]
        [TestCase("456", 456)]
        [TestCase("_1", -1)]
        [TestCase("", -1)]
        public void AffiliateNumberIsTheLeadingNumberOfTheAid(string aid, int number)
        {
            var engine = BurnHost.NewEngine();
            BurnHost.Start(engine, LaunchAction.Install);
            // The AID is set after Start, so ExtractIdFromAid reads the engine variable when it is
            // called.
            engine.StringVariables["AID"] = aid;

            Assert.AreEqual(number, HelpMethods.ExtractIdFromAid());
        }
    }
}
