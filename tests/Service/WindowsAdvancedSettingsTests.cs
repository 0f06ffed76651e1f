/*
 * Both tests build the service under test over Fake proxies and check what was recorded on them,
 * so no real storage or messaging runs. The first test saves twice on the same service, so the
 * recorded call lists grow across both saves. The second test builds the obsolete service and
 * compares the settings it returns with the object the preferences fake handed it.
 */
using System.Linq;
using NUnit.Framework;
using Sollenix.Commons;
using Sollenix.Commons.Model.Settings;
using Sollenix.Core;
using Sollenix.CoreApi.Driver;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Events;
using SolleNix.Utils.Client;
using Sollenix.Service.Database;
using Sollenix.Service.Settings;
using Sollenix.Tests.SvcFilter;

namespace Sollenix.Tests.Service
{
    /// <summary>
    /// Saving advanced settings through WindowsAdvancedSettingsService: a split fragment size outside 1..1500 is
    /// refused with an error message and nothing stored; a valid set is stored and announced. The obsolete
    /// AdvancedSettingsService hands out the stored flat entries with empty values of known keys filled by defaults.
    /// </summary>
    [TestFixture]
    public class WindowsAdvancedSettingsTests
    {
        [Test]
        public void Job_SaveStoresValidSettingsAndRefusesBadFragmentSize()
        {
            // Calls without an answer return null, or the default for value types.
            var preferences = new Fake<IPreferencesService>();
            var communication = new Fake<ICommunicationService>();
            var service = new WindowsAdvancedSettingsService(preferences.Object, communication.Object,
                new Fake<IWindowsAdvancedSettingsDefaultsService>().Object, new Fake<IDriverManagementService>().Object);

            // The value 1501 is one above the largest accepted size.
            service.SaveWindowsAdvancedSettings(new WindowsAdvancedSettings { ClientHelloSplitFragmentSize = new Uint32AdvancedSetting(1501) });
            // No save call is recorded after the refused value.
            Assert.That(preferences.Calls.Any(c => c.MethodName == nameof(IPreferencesService.SaveWindowsAdvancedSettings)), Is.False);
            // Single proves the refusal sent exactly one message.
            Assert.That(communication.Calls.Single().Args[0], Is.InstanceOf<ServiceAdvancedSettingsErrorMessage>());

            // The value 1500 is the upper bound and is accepted.
            var valid = new WindowsAdvancedSettings { ClientHelloSplitFragmentSize = new Uint32AdvancedSetting(1500) };
            service.SaveWindowsAdvancedSettings(valid);
            // Single shows that only the valid set was stored, and SameAs shows it reached
            // preferences as the same object.
            Assert.That(preferences.Calls.Single(c => c.MethodName == nameof(IPreferencesService.SaveWindowsAdvancedSettings)).Args[0], Is.SameAs(valid));
            // Last is used because the earlier error message is still in the list.
            Assert.That(communication.Calls.Last().Args[0], Is.InstanceOf<ServiceAdvancedSettingsChangedMessage>());
        }
    
        [Test]
        public void ObsoleteService_FillsEmptyKnownEntriesWithDefaults()
        {
            var preferences = new Fake<IPreferencesService>();
            var stored = new AdvancedSettings();
            // A known key and an unknown key are both stored with null values.
            stored.Set(new AdvancedSettingsEntry(Constants.ADVANCED_SETTINGS_USE_TLS_13, null));
            stored.Set(new AdvancedSettingsEntry("AdvancedSettingsUnknown", null));
            preferences.Answers[nameof(IPreferencesService.GetAdvancedSettings)] = stored;
#pragma warning disable 618
            var service = new AdvancedSettingsService(preferences.Object, new Fake<ICommunicationService>().Object,
                new Fake<IDriverManagementService>().Object);
#pragma warning restore 618

            var settings = service.GetAdvancedSettings();

            // The empty known entry comes back as the default TLS 1.3 flag of the core's default
            // filtering settings.
            Assert.That(settings.Get(Constants.ADVANCED_SETTINGS_USE_TLS_13), Is.EqualTo(CoreLibs.GetDefaultFilteringSettings().EnableTls13));
            // A key with no known default stays null.
            Assert.That(settings.Get("AdvancedSettingsUnknown"), Is.Null);
            Assert.That(stored.Get(Constants.ADVANCED_SETTINGS_USE_TLS_13), Is.Null, "the stored settings are not changed");
        }
    }
}
