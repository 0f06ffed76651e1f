using System.Collections.Generic;
using NUnit.Framework;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Mappers;
using Sollenix.Service.Mappers.Obsolete;
using ServiceModels = Sollenix.Service.Models;

namespace Sollenix.Tests.Models
{
    /// <summary>
    /// 024's mappers between the stored settings and the service models, composed as the service's
    /// ServerServiceLocator registers them.
    /// </summary>
    [TestFixture]
    public class ServiceMappersTests
    {
        private static StealthModeToTrackingProtectionSettingsMapper TrackingMapper()
        {
            return new StealthModeToTrackingProtectionSettingsMapper(
                new StealthModeToSelfDestructionOfFirstPartyCookiesSettingsMapper(),
                new AutoMapper<StealthModeSettings, SelfDestructionOfThirdPartyCookiesSettings>(),
                new AutoMapper<StealthModeSettings, HideRefererSettings>(),
                new AutoMapper<StealthModeSettings, HideUserAgentSettings>(),
                new AutoMapper<StealthModeSettings, MaskIpAddressSettings>());
        }

        [Test]
        public void StealthModeSettingsRoundTripThroughTheTrackingProtectionPreset()
        {
            var stealth = new StealthModeSettings
            {
                BlockTrackers = true,
                StripUrl = true,
                BlockFirstPartyCookies = true,
                BlockFirstPartyCookiesMin = 30,
                BlockThirdPartyCookies = true,
                BlockThirdPartyCookiesPeriodMin = 60,
                RemoveReferrerFromThirdPartyRequests = true,
                CustomReferrer = "https://referrer.example/",
                HideUserAgent = true,
                HideIp = true,
                CustomIp = "192.0.2.1",
                DisableWindowsRecall = true,
            };

            var preset = TrackingMapper().Map(stealth);

            Assert.AreEqual(30, preset.SelfDestructionOfFirstPartyCookiesSettings.BlockFirstPartyCookiesPeriodMin);
            Assert.AreEqual(60, preset.SelfDestructionOfThirdPartyCookiesSettings.BlockThirdPartyCookiesPeriodMin);
            Assert.AreEqual("https://referrer.example/", preset.HideRefererSettings.CustomReferrer);
            Assert.IsTrue(preset.HideUserAgentSettings.HideUserAgent);
            Assert.AreEqual("192.0.2.1", preset.MaskIpAddressSettings.CustomIp);

            var back = TrackingMapper().Map(preset);

            Assert.AreEqual(30, back.BlockFirstPartyCookiesMin);
            Assert.AreEqual(60, back.BlockThirdPartyCookiesPeriodMin);
            Assert.IsTrue(back.RemoveReferrerFromThirdPartyRequests && back.HideIp && back.BlockTrackers && back.DisableWindowsRecall);
            Assert.AreEqual("192.0.2.1", back.CustomIp);
        }

        [Test]
        public void PresetIntoProtectionSettingsWithoutAStealthSectionCreatesIt()
        {
            var mapper = new ProtectionSettingsToCustomTrackingProtectionSettingsMapper(TrackingMapper());
            var preset = TrackingProtectionSettingsPreset.GetTrackingProtectionSettingsByLevel(TrackingSettingsLevel.High);
            var target = new ProtectionSettings();

            mapper.Map(preset, target);

            Assert.IsNotNull(target.StealthModeSettings);
            Assert.AreEqual(preset.BlockTrackers, target.StealthModeSettings.BlockTrackers);
            Assert.AreEqual(preset.SelfDestructionOfThirdPartyCookiesSettings.BlockThirdPartyCookies, target.StealthModeSettings.BlockThirdPartyCookies);
        }

        [Test]
        public void AdblockingSettingsCarryTheRegionalFilterFlags()
        {
            var mapper = new ProtectionSettingsToAdblockingSettingsMapper();
            var stored = new ProtectionSettings { IsAdBlockerEnabled = true, IsLanguagesFiltersAutoDetectionEnabled = true };

            var service = mapper.Map(stored);
            service.RegionalFiltersSettings.Enabled = true;
            var back = mapper.Map(ServiceModels.AdblockingSettings.Parser.ParseFrom(Google.Protobuf.MessageExtensions.ToByteArray(service)));

            Assert.IsTrue(back.IsAdBlockerEnabled);
            Assert.IsTrue(back.IsLanguagesFiltersAutoDetectionEnabled);
            Assert.IsTrue(back.IsLanguageSpecificFilteringEnabled);
        }

        [Test]
        public void ParentalControlUsersRoundTripThroughTheServiceUserList()
        {
            var mapper = new ProtectionSettingsToParentalControlSettingsMapper(new ParentalControlSettingsMapper());
            var stored = new ProtectionSettings
            {
                IsParentalControlEnabled = true,
                ParentalControlSettings = new ParentalControlSettings
                {
                    ManagedUsers = new List<WindowsUser> { new WindowsUser { Name = "kid", IsProtected = true }, new WindowsUser { Name = null } }
                }
            };

            var service = mapper.Map(stored);

            Assert.IsTrue(service.Enabled);
            Assert.AreEqual(2, service.Users.Count);
            Assert.AreEqual(string.Empty, service.Users[1].UserName);

            var back = mapper.Map(service);

            Assert.IsTrue(back.IsParentalControlEnabled);
            Assert.AreEqual("kid", back.ParentalControlSettings.ManagedUsers[0].Name);
            Assert.IsTrue(back.ParentalControlSettings.ManagedUsers[0].IsProtected);
        }

        [Test]
        public void ParentalControlWithAnEmptyServiceUserListClearsTheStoredUsers()
        {
            var target = new ParentalControlSettings { ManagedUsers = new List<WindowsUser> { new WindowsUser { Name = "kid" } } };
            var service = new ServiceModels.ParentalControlSettings { UsersProxy = null };

            Assert.IsEmpty(service.UsersProxy);
            new ParentalControlSettingsMapper().Map(service, target);
            Assert.AreEqual(0, target.ManagedUsers.Count);
        }

        [Test]
        public void DnsSettingsRoundTripWithTheSelectedAndCustomServers()
        {
            var mapper = new DnsSettingsToDnsProtectionSettingsMapper(new DnsServerExtToDnsServerMapper());
            var stored = new DnsSettings
            {
                IsEnabled = true,
                DnsFiltersEnabled = true,
                SelectedDnsServer = new DnsServerExt { Uid = "s", Name = "Selected", Address = "tls://dns.example" },
                CustomDnsServers = new List<DnsServerExt> { new DnsServerExt { Uid = "c", Address = "192.0.2.53" } }
            };

            var service = mapper.Map(stored);

            Assert.AreEqual("tls://dns.example", service.SelectedDnsServer.Address);
            Assert.AreEqual(string.Empty, service.CustomDnsServers[0].Name);

            var back = mapper.Map(service);

            Assert.IsTrue(back.IsEnabled && back.DnsFiltersEnabled);
            Assert.AreEqual("Selected", back.SelectedDnsServer.Name);
            Assert.AreEqual("192.0.2.53", back.CustomDnsServers[0].Address);
        }

        [Test]
        public void AnnoyancesSocialButtonsTravelInTheSupportChatsField()
        {
            var mapper = new AnnoyancesSettingsToAnnoyancesBlockingSettingsMapper();

            var service = mapper.Map(new AnnoyancesSettings { BlockPopups = true, BlockSocialButtons = true });

            Assert.IsTrue(service.BlockSupportChatsAndAssistantWindows.Enabled);
            Assert.IsFalse(service.BlockWidgets.Enabled);

            service.BlockCookieNotices = null;
            var back = mapper.Map(service);

            Assert.IsTrue(back.BlockPopups && back.BlockSocialButtons);
            Assert.IsFalse(back.BlockCookieNotices);
        }

        [Test]
        public void BrowsingSecurityAndExtensionsFlagsRoundTrip()
        {
            var stored = new ProtectionSettings { IsBrowsingSecurityEnabled = true, IsAnonymousStatisticEnabled = true, IsExtensionsEnabled = true };

            var security = new ProtectionSettingsToBrowsingSecuritySettingsMapper().Map(stored);
            var extensions = new ProtectionSettingsToExtensionsSettingsMapper().Map(stored);

            Assert.IsTrue(security.Enabled && security.SendAnonymousStats && !security.NotifyAboutBlockedRequests);
            Assert.IsTrue(new ProtectionSettingsToBrowsingSecuritySettingsMapper().Map(security).IsAnonymousStatisticEnabled);
            Assert.IsTrue(new ProtectionSettingsToExtensionsSettingsMapper().Map(extensions).IsExtensionsEnabled);
        }
    }
}
