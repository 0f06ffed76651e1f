/*
 * Points the backend client at the local HttpPostServer by writing a developer config file with
 * backend_url into a temporary folder. It then switches the private static DevConfig of Domains to
 * that folder and reloads it. LicenseService is built over a real BackendClient with every other
 * dependency a Fake, and entering a key must fail with WrongLicenseKeyException, leave the status
 * at NotExist and reach /Activate. The finally block restores the previous folder, and because
 * that config is static state the fixture is NonParallelizable.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using NUnit.Framework;
using Sollenix.Commons.Backend;
using Sollenix.Commons.Exceptions;
using Sollenix.Commons.Settings;
using Sollenix.Global.Model.License;
using SolleNix.Utils.Client;
using SolleNix.Utils.Dev;
using Sollenix.Service.Authentication;
using Sollenix.Service.Database;
using Sollenix.Service.Filtering;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.License;
using Sollenix.Service.Settings;
using Sollenix.Service.Statistic.StatisticsCollectors;
using Sollenix.Tests.SvcFilter;
using StandInServers;
using TinyMessenger;

namespace Sollenix.Tests.Service
{
    /// <summary>
    /// The licence job (LicenseService over the backend client): the licence server is the stand-in on this
    /// machine named by the developer config's backend_url, which answers no licence status, so an entered key
    /// is refused and the licence reads as not existing.
    /// </summary>
    [TestFixture, NonParallelizable]
    public class LicenseServiceTests
    {
        [Test]
        public void Job_EnteredKeyIsRefusedByTheLicenceServer()
        {
            using (var backend = new HttpPostServer())
            {
                // DevConfig is non-public and static, so it can only be reached by reflection.
                var devConfig = (BaseDeveloperConfigUtils)typeof(Domains)
                    .GetField("DevConfig", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                var folder = Path.Combine(Path.GetTempPath(), "sollenix-licence-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                // The URL is concatenated straight into the JSON text without escaping.
                File.WriteAllText(Path.Combine(folder, BaseDeveloperConfigUtils.CONFIG_FILE_NAME), "{\"backend_url\":\"" + backend.BaseUrl + "\"}");
                var previousFolder = devConfig.ConfigFolder;
                devConfig.ConfigFolder = folder;
                // Update(true) is called right after the folder is switched so the new backend_url
                // takes effect before BackendClient is used.
                devConfig.Update(true);
                try
                {
                    var service = new LicenseService(new BackendClient(), new Fake<IPreferencesService>().Object,
                        new Fake<IProtectionSettingsService>().Object, new Fake<ICommunicationService>().Object,
                        new Fake<IAuthenticationService>().Object, new Fake<ITinyMessengerHub>().Object,
                        new Fake<IFilterManagerStateService>().Object, new Fake<INetworkFilteringService>().Object,
                        new Fake<IAdblockStatisticsCollectorService>().Object);

                    // The server gives no licence status for "KEY-1", so the service reports a
                    // wrong key.
                    Assert.Throws<WrongLicenseKeyException>(() => service.EnterLicenseKey("KEY-1"));
                    Assert.AreEqual(LicenseStatus.NotExist, service.LicenseInfo.Status);
                    // The recorded request path shows that the call reached the local server.
                    Assert.That(backend.Requests.Select(r => r.Path), Does.Contain("/Activate"));
                }
                finally
                {
                    // Restoring and reloading the config keeps other tests from sending requests
                    // to a server that has already been disposed.
                    devConfig.ConfigFolder = previousFolder;
                    devConfig.Update(true);
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
