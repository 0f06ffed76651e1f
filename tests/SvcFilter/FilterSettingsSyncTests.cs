/*
 * Each test wires an AdblockingSyncService to a real TinyMessengerHub and Fake services, then
 * publishes one message. It waits with WaitFor, because the handling may finish after Publish
 * returns. The service is disposed at the end of the using block. The first test goes from the
 * switches to the filters, the second from a filter back to the switches.
 */
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Settings;
using Sollenix.Service.Settings.FilterSettingsSync;
using TinyMessenger;

namespace Sollenix.Tests.SvcFilter
{
    /// <summary>
    /// The filter-settings sync services ServerServiceLocator registers and resolves at start: a protection
    /// switch changes the state of the filter behind it, and a filter change is written back into the switch.
    /// </summary>
    [TestFixture]
    public class FilterSettingsSyncTests
    {
        private static FilterSubscription Installed(int id, bool enabled)
        {
            // Every filter built here is installed and of the standard type; only the enabled flag
            // varies.
            return new FilterSubscription { FilterId = id, IsInstalled = true, IsEnabled = enabled, FilterType = FilterSubscriptionType.Standard };
        }

        [Test]
        public void AdblockingSwitchesEnableAndDisableTheirFilters()
        {
            var hub = new TinyMessengerHub();
            var states = new Fake<IFilterSubscriptionStateService>();
            // Filter 2 (basic protection) is not installed; filter 10 (search ads allowed) is on.
            states.Answers["GetInstalledFilterSubscriptions"] = new List<FilterSubscription> { Installed(10, true) };
            var filters = new Fake<IFilterSubscriptionService>();
            var settings = new Fake<IProtectionSettingsService>();
            // Basic protection on asks for filter 2, and blocking search ads asks for filter 10 to
            // be off.
            settings.Answers["get_ProtectionSettings"] = new ProtectionSettings
            {
                BasicProtectionEnabled = true, BlockSearchAdsAndSelfPromotion = true, UserRulesEnabled = false
            };

            using (new AdblockingSyncService(hub, states.Object, filters.Object, settings.Object))
            {
                // The settings-changed message starts the sync from the switches to the filters.
                hub.Publish(new ServiceProtectionSettingsChangedMessage());
                var calls = filters.WaitFor("UpdateFilterSubscriptionState", 2);

                // The first update turns filter 2 on and the second turns filter 10 off, in that
                // order.
                Assert.That(calls[0].Args, Is.EqualTo(new object[] { new List<int> { 2 }, true, null, true, FilterSubscriptionType.Standard, false }));
                Assert.That(calls[1].Args, Is.EqualTo(new object[] { new List<int> { 10 }, false, null, false, FilterSubscriptionType.Standard, false }));
            }
        }

        [Test]
        public void TurningAFilterOffTurnsItsSwitchOff()
        {
            var hub = new TinyMessengerHub();
            var states = new Fake<IFilterSubscriptionStateService>();
            // Both filters are installed and off.
            states.Answers["GetInstalledFilterSubscriptions"] = new List<FilterSubscription> { Installed(2, false), Installed(10, false) };
            var settings = new Fake<IProtectionSettingsService>();
            // The switch starts on, so writing it back as off shows up in the saved settings.
            settings.Answers["get_ProtectionSettings"] = new ProtectionSettings { BasicProtectionEnabled = true };

            using (new AdblockingSyncService(hub, states.Object, new Fake<IFilterSubscriptionService>().Object, settings.Object))
            {
                hub.Publish(new ServiceFiltersChangedMessage());
                // The argument of the first setter call is the settings object the service wrote
                // back.
                var saved = (ProtectionSettings)settings.WaitFor("set_ProtectionSettings", 1)[0].Args[0];

                Assert.That(saved.BasicProtectionEnabled, Is.False);
                // Filter 10 off means search ads are blocked.
                Assert.That(saved.BlockSearchAdsAndSelfPromotion, Is.True);
            }
        }
    }
}
