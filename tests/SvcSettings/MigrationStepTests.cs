/*
 * Runs two settings migration steps directly through Apply(current, updated), with no database
 * behind them. Each test builds the settings as they were before the upgrade and a partly filled
 * updated configuration, runs one step, and then checks what the step wrote into the updated
 * configuration. The Anti-DPI step takes its values from the current settings. The annoyance step
 * gets null as the current settings and takes the subscribed filters from a fake
 * subscription-state service, whose answer is preset by method name. Values are placed in the
 * updated configuration beforehand, so the asserts can tell what a step overwrote from what it
 * left alone.
 */
using System.Collections.Generic;
using NUnit.Framework;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Upgrade.Migration;
using Sollenix.Tests.SvcFilter;
using Sollenix.Commons.Model.Settings;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;
using Sollenix.Service.Upgrade.Migration.V8Migrations;
using AntiDpiConfiguration = Sollenix.Global.Model.Protobuf.AntiDpiConfiguration;

namespace Sollenix.Tests.SvcSettings
{
    /// <summary>
    /// Settings migration steps. Upgrading from 7.*: the Anti-DPI values kept in the old advanced settings entries and the stealth-mode switch
    /// become the Anti-DPI configuration message of the tracking protection settings; upgrading to 8.0, the subscribed
    /// annoyance filters become the annoyance switches.
    /// </summary>
    [TestFixture]
    public class MigrationStepTests
    {
        [Test]
        public void OldAdvancedEntriesBecomeTheAntiDpiConfiguration()
        {
            // The old entries use the advanced-settings keys, with the fragment size stored as the
            // string "3" and the juggling flag as a bool, so the step must turn the string into
            // the unsigned 3 asserted below.
            var oldAdvanced = new AdvancedSettings();
            oldAdvanced.Set(new AdvancedSettingsEntry(Sollenix.Commons.Constants.ADVANCED_SETTINGS_CLIENT_HELLO_SPLIT_FRAGMENT_SIZE, "3"));
            oldAdvanced.Set(new AdvancedSettingsEntry(Sollenix.Commons.Constants.ADVANCED_SETTINGS_HTTP_SPACE_JUGGING, true));
            // Enabled in the result is taken from AntiDpiEnabled of the old stealth-mode settings,
            // not from an advanced entry.
            var current = new SettingsConfiguration
            {
                AdvancedSettings = oldAdvanced,
                ProtectionSettings = new ProtectionSettings { StealthModeSettings = new StealthModeSettings { AntiDpiEnabled = true } }
            };
            // The target already holds an Anti-DPI configuration with HttpSplitFragmentSize 7, and
            // the old settings carry no entry for that field, so whatever the step does must leave
            // 7 in place.
            var updated = new SettingsConfiguration
            {
                ProtectionSettings = new ProtectionSettings { StealthModeSettings = new StealthModeSettings { AntiDpiConfiguration = new AntiDpiConfiguration { HttpSplitFragmentSize = 7 } } }
            };

            // The argument order matters: the first is read as the source, the second is the
            // configuration being built.
            new MigrationAntiDpiConfigurationToStealthModeSettings().Apply(current, updated);

            var antiDpi = updated.ProtectionSettings.StealthModeSettings.AntiDpiConfiguration;
            Assert.IsTrue(antiDpi.Enabled);
            Assert.AreEqual(3u, antiDpi.ClientHelloSplitFragmentSize);
            Assert.IsTrue(antiDpi.HttpSpaceJuggling);
            Assert.AreEqual(7u, antiDpi.HttpSplitFragmentSize, "a value the old settings lack stays as it was");
        }

        [Test]
        public void SubscribedAnnoyanceFiltersBecomeTheAnnoyanceSwitches()
        {
            var state = new Fake<IFilterSubscriptionStateService>();
            // Filters 19 and 2 are the preset answer to GetInstalledFilterSubscriptions, the only
            // query this step is shown to need.
            state.Answers["GetInstalledFilterSubscriptions"] = new List<FilterSubscription> { new FilterSubscription { FilterId = 19 }, new FilterSubscription { FilterId = 2 } };
            // BlockCookieNotices starts on so the test can see the step switch it off, which shows
            // the switches are set from the subscription list rather than only turned on.
            var updated = new SettingsConfiguration
            {
                ProtectionSettings = new ProtectionSettings(),
                AnnoyancesSettings = new AnnoyancesSettings { BlockCookieNotices = true }
            };

            // Null as the current settings: the step works from the subscription service alone and
            // writes into updated.
            new MigrationFiltersToAnnoyanceSettings(state.Object).Apply(null, updated);

            // With an annoyance filter subscribed, the general annoyance blocking switch in the
            // protection settings is expected to be on as well.
            Assert.IsTrue(updated.ProtectionSettings.IsAnnoyancesBlockingEnabled);
            Assert.IsTrue(updated.AnnoyancesSettings.BlockPopups, "popups filter 19 was subscribed");
            Assert.IsFalse(updated.AnnoyancesSettings.BlockCookieNotices, "an unsubscribed filter's switch goes off");
        }
    }
}
