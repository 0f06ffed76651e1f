/*
 * Round-trips service protobuf models through their binary encoding and compares them with value
 * equality. It checks that generated descriptors name and point to their own classes. It also
 * round-trips two plain model classes through Newtonsoft JSON and checks their equality rules and
 * ToString text.
 */
using System;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Newtonsoft.Json;
using NUnit.Framework;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Models;

namespace Sollenix.Tests.Models
{
    [TestFixture]
    public class ServiceModelsTests
    {
        [Test]
        public void EntireSettingsRoundTripThroughTheWire()
        {
            // Fills sections at several nesting depths, including a repeated field, so one
            // comparison covers them all.
            var settings = new EntireSettings
            {
                AdblockingSettings = new AdblockingSettings { Enabled = true, AdblockingFiltersCount = 4 },
                AnnoyancesBlockingSettings = new AnnoyancesBlockingSettings
                {
                    Enabled = true,
                    BlockPopups = new AnnoyancesFiltersConsentSettings { Enabled = true, Consented = true }
                },
                ApplicationSettings = new ApplicationSettings { LanguageCode = "de", LogLevel = LogLevel.Debug },
                GeneralTrackingProtectionSettings = new GeneralTrackingProtectionSettings { Enabled = true, Level = TrackingSettingsLevel.High },
                CustomTrackingProtectionSettings = new CustomTrackingProtectionSettings
                {
                    Miscellaneous = new CustomTrackingProtectionSettingsMiscellaneous
                    {
                        HideRefererSettings = new HideRefererSettings { RemoveReferrerFromThirdPartyRequests = true, CustomReferrer = "r" },
                        AntiDpiConfiguration = new AntiDpiConfiguration { Enabled = true, ClientHelloSplitFragmentSize = 3 }
                    }
                }
            };
            settings.AnnoyancesBlockingSettings.BlockPopups.Filters.Add(new AnnoyancesFilter { Name = "popups", FilterId = 19 });

            var back = EntireSettings.Parser.ParseFrom(settings.ToByteArray());

            // Protobuf value equality compares every field, nested ones included, so a field lost
            // on the wire fails here.
            Assert.AreEqual(settings, back);
            Assert.AreEqual(19, back.AnnoyancesBlockingSettings.BlockPopups.Filters[0].FilterId);
            Assert.AreEqual("r", back.CustomTrackingProtectionSettings.Miscellaneous.HideRefererSettings.CustomReferrer);
        }

        [Test]
        public void WindowsAdvancedSettingsKeepsUnsetAndDisabledValuesApart()
        {
            // FilterLocalhost holds Value true with Enabled false, to check that both fields keep
            // their own state.
            var settings = new WindowsAdvancedSettings
            {
                FilterLocalhost = new BooleanAdvancedSetting { Value = true, Enabled = false },
                ExcludeIpRangesFromFiltering = new ExcludeIpRangesFromFiltering
                {
                    ExcludedIpRangesList = new RepeatedStringAdvancedSetting { Enabled = true }
                }
            };
            // The repeated list is filled after construction, since the collection property is
            // read-only.
            settings.ExcludeIpRangesFromFiltering.ExcludedIpRangesList.Value.Add("10.0.0.0/8");

            var back = WindowsAdvancedSettings.Parser.ParseFrom(settings.ToByteArray());

            Assert.AreEqual(settings, back);
            Assert.IsTrue(back.FilterLocalhost.Value);
            Assert.IsFalse(back.FilterLocalhost.Enabled);
            // ShowQuic was never set, so it parses as null and stays distinct from a disabled
            // setting.
            Assert.IsNull(back.ShowQuic);
            CollectionAssert.AreEqual(new[] { "10.0.0.0/8" }, back.ExcludeIpRangesFromFiltering.ExcludedIpRangesList.Value);
        }

        [Test]
        public void EntitiesUpdateResultKeepsEveryStatusOnTheWire()
        {
            // The same status appears on the whole result and on an entry, and a second entry
            // holds another status, so each field is checked separately.
            var result = new EntitiesUpdateResult { Type = EntityType.Filter, UpdateStatus = EntityUpdateStatus.UpToDate };
            result.Result.Add(new EntityUpdateResult { Name = "a", UpdateStatus = EntityUpdateStatus.UpToDate });
            result.Result.Add(new EntityUpdateResult { Name = "b", UpdateStatus = EntityUpdateStatus.Unknown });

            var back = EntitiesUpdateResult.Parser.ParseFrom(result.ToByteArray());

            Assert.AreEqual(EntityUpdateStatus.UpToDate, back.UpdateStatus);
            Assert.AreEqual(EntityUpdateStatus.UpToDate, back.Result[0].UpdateStatus);
            // The per-entry statuses must come back in list order with the values that were
            // encoded.
            Assert.AreEqual(EntityUpdateStatus.Unknown, back.Result[1].UpdateStatus);
        }

        [Test]
        public void FirstCommitMessagesSitAtTheIndicesTheirGeneratedDescriptorsGive()
        {
            // Each pair holds a CLR type and the descriptor that type reports. A descriptor taken
            // from the wrong index would carry another message's name or ClrType.
            var pairs = new Tuple<Type, MessageDescriptor>[]
            {
                Tuple.Create(typeof(WindowsAdvancedSettings), WindowsAdvancedSettings.Descriptor),
                Tuple.Create(typeof(AnnoyancesFiltersConsentSettings), AnnoyancesFiltersConsentSettings.Descriptor),
                Tuple.Create(typeof(HideUserAgentSettings), HideUserAgentSettings.Descriptor),
                Tuple.Create(typeof(TrackingSettingsLevelValue), TrackingSettingsLevelValue.Descriptor),
                Tuple.Create(typeof(CustomTrackingProtectionSettingsWindowsTracking), CustomTrackingProtectionSettingsWindowsTracking.Descriptor),
                Tuple.Create(typeof(RegionalFiltersList), RegionalFiltersList.Descriptor),
                Tuple.Create(typeof(ProblemInfo), ProblemInfo.Descriptor),
            };
            foreach (var pair in pairs)
            {
                // The descriptor's message name must equal the class name.
                Assert.AreEqual(pair.Item1.Name, pair.Item2.Name);
                // The descriptor must point back to the class that returned it.
                Assert.AreEqual(pair.Item1, pair.Item2.ClrType);
            }
        }

        [Test]
        public void WindowsUserRoundTripsThroughJsonAndPrintsItself()
        {
            var user = new WindowsUser { Name = "user1", DisplayName = "User One", IsProtected = true };

            var back = JsonConvert.DeserializeObject<WindowsUser>(JsonConvert.SerializeObject(user));

            // The JSON round trip keeps the user equal to the original.
            Assert.AreEqual(user, back);
            Assert.IsTrue(back.IsProtected);
            // Equality goes by Name alone: a user with only the same Name is equal, and one
            // differing only in Name is not.
            Assert.AreEqual(user, new WindowsUser { Name = "user1" });
            Assert.AreNotEqual(user, new WindowsUser { Name = "user2", DisplayName = "User One", IsProtected = true });
            // ToString prints indented JSON, hence the space after the colon.
            StringAssert.Contains("\"Name\": \"user1\"", back.ToString());
        }

        [Test]
        public void ProxySettingsRoundTripThroughJsonAndKeepThePasswordOutOfTheirText()
        {
            var settings = new Sollenix.Global.Model.Settings.ProxySettings
            {
                ProxySettingsType = Sollenix.Global.Model.Enums.ProxySettingsType.Manual,
                ProxyHost = "proxy.local",
                ProxyPort = 3128,
                ProxyUser = "u",
                ProxyPassword = "secret",
                ProxyType = ProxyType.Socks5
            };

            var back = JsonConvert.DeserializeObject<Sollenix.Global.Model.Settings.ProxySettings>(JsonConvert.SerializeObject(settings));

            // The password is kept through Newtonsoft serialization even though ToString leaves it
            // out.
            Assert.AreEqual("secret", back.ProxyPassword);
            Assert.AreEqual(3128, back.ProxyPort);
            Assert.AreEqual(ProxyType.Socks5, back.ProxyType);
            StringAssert.Contains("proxy.local", back.ToString());
            // The host shows in the text but the password does not.
            StringAssert.DoesNotContain("secret", back.ToString());
        }
    }
}
