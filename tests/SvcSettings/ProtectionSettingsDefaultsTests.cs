/*
 * Builds ProtectionSettingsService over a fake preferences store whose GetProtectionSettings
 * answer is an empty ProtectionSettings, the first-start case, and reads
 * GeneralTrackingProtectionSettings once. The fake records every call with its arguments, so the
 * test checks both the level the service returns and the level it saved while producing the
 * defaults.
 */
using System.Linq;
using NUnit.Framework;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.Settings;
using Sollenix.Tests.SvcFilter;
using SolleNix.Utils.Client;
using TinyMessenger;

namespace Sollenix.Tests.SvcSettings
{
    /// <summary>
    /// ProtectionSettingsService on a first start (nothing saved): reading the tracking protection settings gives
    /// and stores the defaults, at the Medium level.
    /// </summary>
    [TestFixture]
    public class ProtectionSettingsDefaultsTests
    {
        [Test]
        public void FirstStartStoresTheMediumDefaults()
        {
            var preferences = new Fake<IPreferencesService>();
            preferences.Answers["GetProtectionSettings"] = new ProtectionSettings();

            // Every dependency but the messenger hub is a fake; the hub is a real
            // TinyMessengerHub, so anything the service publishes on start is delivered with no
            // subscribers.
            var service = new ProtectionSettingsService(preferences.Object, new Fake<ICommunicationService>().Object,
                new Fake<IMapper<ProtectionSettings, TrackingProtectionSettingsPreset>>().Object,
                new Fake<IWindowsTrackingBlockingService>().Object, new TinyMessengerHub(),
                new Fake<IManagedUsersService>().Object);

            Assert.AreEqual(TrackingSettingsLevel.Medium, service.GeneralTrackingProtectionSettings.Level);

            // The recorded SaveGeneralTrackingProtectionSettings calls are collected in order, and
            // their first argument is cast to the settings that were saved.
            var general = preferences.Calls.Where(c => c.MethodName == "SaveGeneralTrackingProtectionSettings")
                .Select(c => (GeneralTrackingProtectionSettings)c.InArgs[0]).ToList();
            Assert.That(general, Is.Not.Empty);
            // Only the last save must hold Medium; earlier saves, if any, are not checked.
            Assert.AreEqual(TrackingSettingsLevel.Medium, general.Last().Level);
        }
    }
}
