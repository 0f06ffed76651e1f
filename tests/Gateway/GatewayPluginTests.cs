using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using InspectorService;
using Licensing;
using NUnit.Framework;
using Sollenix.Commons.Lang;
using TIPlugin;
using TrafInsp;
using ValbeTor.TrafInsp.Domain.Model;
using ValbeTor.TrafInsp.Domain.Service;

namespace Sollenix.Tests.Gateway
{
    /// <summary>
    /// The gateway plug-in's jobs below SollenixPlugin, whose construction fails here (its GUIDs come from the hidden
    /// string table, which returns null): the services it takes from ServiceLocator.Instance, handed the
    /// configuration Init publishes, and the activation manager it hands the gateway's IActivate to.
    /// </summary>
    [TestFixture]
    public class GatewayPluginTests
    {
        private const string LinkedImagesRuleUrl = "http://content-blocker.example/injections/inject.js";

        private string folder;

        [OneTimeSetUp]
        public void LogToAFolderOfItsOwn()
        {
            // The services log through the process-wide file logger; it gets a folder of its own.
            Logger.Location = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "gateway-logs-" + Guid.NewGuid().ToString("N"))).FullName;
            // The filter's resources read the application language from the locale file, as the filtering tests set it.
            if (string.IsNullOrEmpty(Sollenix.Commons.Culture.Localization.LocaleFile))
                Sollenix.Commons.Culture.Localization.LocaleFile = Path.Combine(Path.GetTempPath(), "sollenix-tests.locale");
        }

        [SetUp]
        public void SetUp()
        {
            folder = Path.Combine(Path.GetTempPath(), "gateway-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(folder, true);
        }

        private Configuration Publish(List<FilterListSubscription> subscriptions)
        {
            // As Init does: the configuration goes to the application service, which hands it on to the ad-block service.
            var configuration = new Configuration { PluginDataDirectoryPath = folder, BlockLinkedImages = true, FilterListSubscriptions = subscriptions, IsPluginActive = true };
            ServiceLocator.Instance.ApplicationService.PluginConfiguration = configuration;
            return configuration;
        }

        [Test]
        public void Request_ARuleMatchesIsBlocked_AnotherPasses()
        {
            Publish(null);
            var adBlock = ServiceLocator.Instance.AdBlockService;
            var blocked = new List<AdvertsBlockedEventArgs>();
            EventHandler<AdvertsBlockedEventArgs> handler = (s, e) => blocked.Add(e);
            adBlock.AdvertsBlocked += handler;
            try
            {
                Assert.IsTrue(adBlock.IsUrlFiltered(LinkedImagesRuleUrl, "http://news.example/", new HTTPRequest("GET", LinkedImagesRuleUrl)));
                Assert.IsFalse(adBlock.IsUrlFiltered("http://news.example/story.html", "http://news.example/", new HTTPRequest("GET", "http://news.example/story.html")));
                Assert.AreEqual(1, blocked.Single().AdvertsBlocked);
                // A CONNECT request is matched as a GET of the same URL.
                Assert.IsTrue(adBlock.IsUrlFiltered(LinkedImagesRuleUrl, null, new HTTPRequest("CONNECT", LinkedImagesRuleUrl)));
            }
            finally
            {
                adBlock.AdvertsBlocked -= handler;
            }
        }

        [Test]
        public void Response_AnHtmlPageLosesTheElementARuleBlocks()
        {
            Publish(null);
            var adBlock = ServiceLocator.Instance.AdBlockService;
            var page = "<html><head><title>News</title></head><body><p>Story</p><script src=\"" + LinkedImagesRuleUrl + "\"></script></body></html>";

            var filtered = Encoding.UTF8.GetString(adBlock.FilterContent("http://news.example/", null, Encoding.UTF8.GetBytes(page), 200, "text/html; charset=utf-8", false));

            StringAssert.Contains("<p>Story</p>", filtered);
            StringAssert.DoesNotContain(LinkedImagesRuleUrl, filtered);
            Assert.IsFalse(adBlock.ShouldFilter(200, "image/png"));
        }

        [Test]
        public void Sync_TheMaintenanceWorkerFetchesTheListsFromTheFilterService()
        {
            // The plug-in's service URL (http://localhost:25001) is this machine; the stand-in offers one list.
            using (new InspectorServer("http://localhost:25001/", "open-api", new[] { new FilterList { FilterId = 7, Name = "Ads", Description = "Ad servers", Version = "2.0.0.1", TimeUpdated = DateTime.Now, Rules = new List<string> { "||ads.example^" } } }))
            {
                var configuration = Publish(new List<FilterListSubscription>());
                var app = ServiceLocator.Instance.ApplicationService;
                var done = new ManualResetEvent(false);
                Exception failure = null;
                EventHandler<UnhandledExceptionEventArgs> onFailure = (s, e) => { failure = (Exception)e.ExceptionObject; done.Set(); };
                EventHandler<FilterVersionChangedEventArgs> onUpdate = (s, e) => done.Set();
                app.MaintenanceException += onFailure;
                app.FilterVersionChanged += onUpdate;
                try
                {
                    app.StartMaintenanceWorker();
                    Assert.IsTrue(done.WaitOne(30000), "no sync within 30 s");
                }
                finally
                {
                    ServiceLocator.Instance.Dispose();
                    app.MaintenanceException -= onFailure;
                    app.FilterVersionChanged -= onUpdate;
                }

                // The new list is taken from the service as a subscription.
                var subscription = configuration.FilterListSubscriptions.Single();
                Assert.AreEqual(7, subscription.FilterId);
                Assert.AreEqual("Ads", subscription.FilterName);
                // Storing its rules fails and the worker reports it: the rule mapper's reads open a second transaction
                // beside the update's ("database is locked"), and past that the first commit's SQL ("FilterId = 7")
                // does not fit the rule table's filter_id column.
                Assert.IsNotNull(failure);
            }
        }

        [Test]
        public void Licence_ARefusedActivationIsReportedAsRejectedAndExpired()
        {
            var activation = new ActivationManager(new GatewayPlugin());
            var changed = 0;
            activation.AddStateChanged((s, e) => changed++);

            activation.Activate(new RefusedActivation());

            Assert.IsTrue(activation.IsRejected());
            Assert.IsTrue(activation.IsExpired());
            Assert.IsFalse(activation.IsActivated());
            Assert.AreEqual(1, changed);
        }

        private sealed class GatewayPlugin : ProxyFilterPlugin
        {
        }
    }
}
