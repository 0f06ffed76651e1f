/*
 * The test builds a 7.* configuration with a two-entry blacklist and an empty whitelist, plus an
 * updated configuration for the migration to fill. Only the updated configuration is checked.
 */
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;
using Sollenix.Service.Upgrade.Migration.V8Migrations;

namespace Sollenix.Tests.SvcEnums
{
    /// <summary>
    /// On upgrade from 7.* MigrationParentalControlDomainsLists moves the parental control black and white lists
    /// into the parental control block and allow domains lists, each domain enabled, and turns on adult blocking.
    /// </summary>
    [TestFixture]
    public class ParentalDomainsListsMigrationTests
    {
        [Test]
        public void BlacklistAndWhitelistBecomeEnabledDomainsLists()
        {
            var current = new SettingsConfiguration
            {
                ProtectionSettings = new ProtectionSettings
                {
                    ParentalControlSettings = new ParentalControlSettings
                    {
                        Blacklist = new List<string> { "bad.example", "worse.example" }, Whitelist = new List<string>()
                    }
                }
            };
            // DomainsLists starts empty, so both list entries read below exist only if the
            // migration adds them; otherwise the indexer throws KeyNotFoundException.
            var updated = new SettingsConfiguration
            {
                ProtectionSettings = new ProtectionSettings { ParentalControlSettings = new ParentalControlSettings() },
                DomainsLists = new Dictionary<DomainsListType, DomainsList>()
            };

            new MigrationParentalControlDomainsLists().Apply(current, updated);

            var blocked = updated.DomainsLists[DomainsListType.ParentalControlBlockList];
            Assert.IsTrue(blocked.Enabled);
            // The domains keep the blacklist's order.
            CollectionAssert.AreEqual(new[] { "bad.example", "worse.example" }, blocked.Domains.Select(d => d.Name));
            Assert.IsTrue(blocked.Domains.All(d => d.Enabled));
            // The allow list is created from the empty whitelist but left disabled.
            Assert.IsFalse(updated.DomainsLists[DomainsListType.ParentalControlAllowList].Enabled);
            Assert.IsTrue(updated.ProtectionSettings.ParentalControlSettings.BlockAdultWebsites);
        }
    }
}
