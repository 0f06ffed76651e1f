/*
 * Checks the default application state, a licence record built from unusable server values, and a
 * binary round trip of the installation record. Each test builds its objects directly. The
 * SettingsNetworkConfiguration alias separates the settings class from the state class that is
 * also named NetworkConfiguration.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using NUnit.Framework;
using Sollenix.Domain;
using Sollenix.Domain.State;
using SettingsNetworkConfiguration = Sollenix.Domain.Settings.NetworkConfiguration;

namespace Sollenix.Tests.Found
{
    /// <summary>
    /// 006's stored application state: the defaults a fresh state starts from, the licence record built from the
    /// server's answer, and the installation record's serialization.
    /// </summary>
    [TestFixture]
    public class DomainStateTests
    {
        [Test]
        public void DefaultApplicationState_IsWhatNewNetworkConfigurationsStartFrom()
        {
            // The property returns one shared instance each time, so anything that changed it
            // would be seen by every later reader; this test only reads it.
            var state = Configurations.DefaultApplicationState;

            Assert.IsTrue(state.Configuration.CommonConfiguration.IsRunOnStartup);
            Assert.AreEqual(4, Configurations.DefaultAntiphishingFilters.Count);
            Assert.IsTrue(state.Configuration.NetworkConfiguration.FilterHttps);
            Assert.AreSame(state, Configurations.DefaultApplicationState);

            var network = state.Configuration.NetworkConfiguration;
            // The default state's network configuration must agree with a newly constructed one on
            // the WFP driver flag.
            Assert.AreEqual(network.IsWfpDriverEnabled, new NetworkConfiguration().IsWfpDriverEnabled);
            Assert.IsTrue(new SettingsNetworkConfiguration().FilterHttps);
        }

        [Test]
        public void LicenseInfo_FromServerAnswer_UnknownCodesAreBlockedStandardAndCountsAreAtLeastOne()
        {
            // An unknown status string maps to BlockedAppId, DateTime.Today as the date makes
            // IsExpired true, and the counts 0 and -3 are both raised to 1.
            var license = new LicenseInfo("not-a-status", DateTime.Today, "key", null, null, null, 0, -3, null);

            Assert.AreEqual(LicenseStatus.BlockedAppId, license.Status);
            Assert.IsTrue(license.IsExpired);
            Assert.AreEqual(LicenseType.Standard, license.LicenseType);
            Assert.AreEqual(1, license.LicenseComputersCount);
            Assert.AreEqual(1, license.LicenseMaxComputersCount);
        }

        [Test]
        public void InstallationInfo_SerializedAndRead_KeepsIdsAndTakesTheRunningVersion()
        {
            var info = new InstallationInfo { ApplicationId = "app", AffiliateId = "aff", CouponId = "coupon", InstallerProcessChain = "setup.exe", AppVersion = "0.0" };
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, info);
                // Position goes back to 0 because Serialize leaves it at the end, where
                // Deserialize would find nothing to read.
                stream.Position = 0;
                var read = (InstallationInfo)formatter.Deserialize(stream);

                Assert.AreEqual("app", read.ApplicationId);
                Assert.AreEqual("aff", read.AffiliateId);
                Assert.AreEqual("coupon", read.CouponId);
                Assert.AreEqual("setup.exe", read.InstallerProcessChain);
                // AppVersion does not come through the round trip: the read record no longer holds
                // "0.0".
                Assert.AreNotEqual("0.0", read.AppVersion);
            }
        }
    }
}
