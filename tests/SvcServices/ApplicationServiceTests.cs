/*
 * Tests ApplicationService against a faked network filtering service and a faked licence service
 * whose LicenseInfo getter returns the licence given to Create. Start is checked with a blocked
 * licence and with an active one. The protection state is then read while the test changes the
 * filtering fake's Status answer between reads, so each read has to ask the filtering service
 * again.
 */
using System.Linq;
using NUnit.Framework;
using Sollenix.Commons.Model.Application;
using Sollenix.Commons.Model.Enums;
using Sollenix.Global.Model.License;
using Sollenix.Service.Application;
using Sollenix.Service.Filtering;
using Sollenix.Service.License;
using Sollenix.Service.Settings;
using Sollenix.Tests.SvcFilter;
using TinyMessenger;

namespace Sollenix.Tests.SvcServices
{
    /// <summary>
    /// ApplicationService: protection starts through network filtering unless the licence is blocked, and the
    /// filtering status reaches clients as the protection state the UI reads.
    /// </summary>
    [TestFixture]
    public class ApplicationServiceTests
    {
        /// <summary>
        /// Property getters are answered under their accessor names, such as get_LicenseInfo. The
        /// messenger hub and the advanced settings are empty fakes.
        /// </summary>
        private static ApplicationService Create(Fake<INetworkFilteringService> filtering, LicenseInfo licence)
        {
            var licenceService = new Fake<ILicenseService>();
            licenceService.Answers["get_LicenseInfo"] = licence;
            return new ApplicationService(new Fake<ITinyMessengerHub>().Object, filtering.Object, licenceService.Object, new Fake<IWindowsAdvancedSettingsService>().Object);
        }

        [Test]
        public void StartRunsFilteringUnlessTheLicenceIsBlocked()
        {
            var filtering = new Fake<INetworkFilteringService>();
            Create(filtering, new LicenseInfo { Status = LicenseStatus.Blocked }).Start();
            Assert.IsFalse(filtering.Calls.Any(c => c.MethodName == "Start"), "a blocked licence keeps filtering off");

            // Both services share one filtering fake, so its call log accumulates. Exactly one
            // Start after the active run shows that the blocked run added none.
            Create(filtering, new LicenseInfo { Status = LicenseStatus.Active }).Start();
            Assert.AreEqual(1, filtering.Calls.Count(c => c.MethodName == "Start"));
        }

        [Test]
        public void ProtectionStateFollowsTheFilteringStatus()
        {
            var filtering = new Fake<INetworkFilteringService>();
            filtering.Answers["get_Status"] = FilteringStatus.Started;
            filtering.Answers["get_RestartReason"] = RestartReason.SettingsChanged;
            // A null licence is enough here because only the state readers are exercised.
            var service = Create(filtering, null);

            Assert.AreEqual(ProtectionState.Enabled, service.ApplicationState);
            var info = service.GetProtectionStateInfo();
            Assert.AreEqual(Sollenix.Service.Models.ProtectionState.Enabled, info.ProtectionState);
            // Started maps to Enabled in both the application-state enum and the Models enum. The
            // restart reason stays null even though the fake holds one.
            Assert.IsNull(info.RestartReason, "a restart reason comes only with NeedRestart");

            filtering.Answers["get_Status"] = FilteringStatus.NeedRestart;
            // With NeedRestart, the same SettingsChanged reason comes through, mapped to the
            // Models enum.
            Assert.AreEqual(Sollenix.Service.Models.RestartReason.SettingsChanged, service.GetProtectionStateInfo().RestartReason);

            filtering.Answers["get_Status"] = FilteringStatus.Starting;
            Assert.AreEqual(ProtectionState.Stopped, service.ApplicationState, "a status outside the table reads as stopped");
        }
    }
}
