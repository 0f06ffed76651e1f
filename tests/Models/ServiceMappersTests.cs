/*
 * Builds the mappers between stored settings and the service's protobuf models, maps a value one
 * way and back, and checks what survives. The tests cover defaults for missing values and special
 * conversions: null names become empty strings, a period in seconds becomes an interval enum, an
 * int port becomes a string, and one stored flag travels in another section. TrackingMapper
 * composes the stealth-mode mapper from one sub-mapper per tracking section. The
 * protection-settings tracking mapper wraps that composite. Map overloads are chosen by argument
 * type, so the same mapper object maps in both directions.
 */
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
        /// <summary>
        /// Returns a fresh composite each call. The first-party cookie section has its own mapper,
        /// and the other four sections use the generic AutoMapper from stealth settings to each
        /// section type.
        /// </summary>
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

            // Stealth settings in, tracking preset out; each section is filled by its sub-mapper.
            var preset = TrackingMapper().Map(stealth);

            // The stored BlockFirstPartyCookiesMin of 30 must come out as the section's
            // BlockFirstPartyCookiesPeriodMin.
            Assert.AreEqual(30, preset.SelfDestructionOfFirstPartyCookiesSettings.BlockFirstPartyCookiesPeriodMin);
            Assert.AreEqual(60, preset.SelfDestructionOfThirdPartyCookiesSettings.BlockThirdPartyCookiesPeriodMin);
            Assert.AreEqual("https://referrer.example/", preset.HideRefererSettings.CustomReferrer);
            Assert.IsTrue(preset.HideUserAgentSettings.HideUserAgent);
            Assert.AreEqual("192.0.2.1", preset.MaskIpAddressSettings.CustomIp);

            // The same composite maps the preset back to stealth settings.
            var back = TrackingMapper().Map(preset);

            Assert.AreEqual(30, back.BlockFirstPartyCookiesMin);
            Assert.AreEqual(60, back.BlockThirdPartyCookiesPeriodMin);
            // Flags from different sections, plus DisableWindowsRecall, must all come back
            // together after the two mappings.
            Assert.IsTrue(back.RemoveReferrerFromThirdPartyRequests && back.HideIp && back.BlockTrackers && back.DisableWindowsRecall);
            Assert.AreEqual("192.0.2.1", back.CustomIp);
        }

        [Test]
        public void PresetIntoProtectionSettingsWithoutAStealthSectionCreatesIt()
        {
            var mapper = new ProtectionSettingsToCustomTrackingProtectionSettingsMapper(TrackingMapper());
            // The High level preset is used as the source so its fields hold a defined set of
            // values.
            var preset = TrackingProtectionSettingsPreset.GetTrackingProtectionSettingsByLevel(TrackingSettingsLevel.High);
            // A new ProtectionSettings is used so that the mapper, not the test, must create the
            // stealth section.
            var target = new ProtectionSettings();

            // This overload fills an existing target instead of returning a new object.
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
            // Set on the service side so that mapping back has to turn it into
            // IsLanguageSpecificFilteringEnabled.
            service.RegionalFiltersSettings.Enabled = true;
            // Going through bytes means the mapping back reads a parsed message, so only fields
            // carried on the wire count.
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
            // The null name arrives as an empty string, since Google.Protobuf string fields do not
            // accept null.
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
            // UsersProxy is set to null, yet the next line expects an empty list, so the property
            // gives an empty list in that case.
            var service = new ServiceModels.ParentalControlSettings { UsersProxy = null };

            Assert.IsEmpty(service.UsersProxy);
            new ParentalControlSettingsMapper().Map(service, target);
            // An empty service list replaces the stored users instead of leaving the old ones in
            // place.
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
            // The custom server had no Name, so the service model holds an empty string.
            Assert.AreEqual(string.Empty, service.CustomDnsServers[0].Name);

            var back = mapper.Map(service);

            Assert.IsTrue(back.IsEnabled && back.DnsFiltersEnabled);
            Assert.AreEqual("Selected", back.SelectedDnsServer.Name);
            // Custom servers map back through the DnsServerExt mapper with their addresses intact.
            Assert.AreEqual("192.0.2.53", back.CustomDnsServers[0].Address);
        }

        [Test]
        public void AnnoyancesSocialButtonsTravelInTheSupportChatsField()
        {
            var mapper = new AnnoyancesSettingsToAnnoyancesBlockingSettingsMapper();

            var service = mapper.Map(new AnnoyancesSettings { BlockPopups = true, BlockSocialButtons = true });

            // BlockSocialButtons is carried in the BlockSupportChatsAndAssistantWindows section,
            // while BlockWidgets stays off because nothing sets it.
            Assert.IsTrue(service.BlockSupportChatsAndAssistantWindows.Enabled);
            Assert.IsFalse(service.BlockWidgets.Enabled);

            // A missing cookie-notices section must map back to false, not throw.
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

            // NotifyAboutBlockedRequests has no stored flag behind it, so it stays false.
            Assert.IsTrue(security.Enabled && security.SendAnonymousStats && !security.NotifyAboutBlockedRequests);
            // Each mapper is also run in reverse on its own output.
            Assert.IsTrue(new ProtectionSettingsToBrowsingSecuritySettingsMapper().Map(security).IsAnonymousStatisticEnabled);
            Assert.IsTrue(new ProtectionSettingsToExtensionsSettingsMapper().Map(extensions).IsExtensionsEnabled);
        }

        [Test]
        public void GeneralSettingsRoundTripWithThePeriodInSecondsAndTheChannel()
        {
            var mapper = new GeneralSettingsToApplicationSettingsMapper();
            var stored = new GeneralSettings { ApplicationLanguage = "de", FiltersUpdatePeriod = 10800, UpdateChannel = Sollenix.Commons.Model.Enums.UpdateChannel.Nightly, DebugMode = true };

            var service = mapper.Map(stored);
            var back = mapper.Map(service);

            // 10800 seconds is 3 hours, so the interval is Hour3, and mapping back gives 10800
            // again.
            Assert.AreEqual(ServiceModels.FilterUpdateInterval.Hour3, service.FilterUpdateInterval);
            Assert.AreEqual(ServiceModels.UpdateChannel.Nightly, service.UpdateChannel);
            // DebugMode true maps to LogLevel.Debug.
            Assert.AreEqual(ServiceModels.LogLevel.Debug, service.LogLevel);
            Assert.AreEqual(10800, back.FiltersUpdatePeriod);
            Assert.AreEqual(Sollenix.Commons.Model.Enums.UpdateChannel.Nightly, back.UpdateChannel);
            Assert.AreEqual("de", back.ApplicationLanguage);
            // -1 is the launch-only marker; a period with no interval (2 hours) becomes Disabled.
            Assert.AreEqual(-1, mapper.Map(mapper.Map(new GeneralSettings { FiltersUpdatePeriod = -1 })).FiltersUpdatePeriod);
            // 7200 seconds has no matching interval, so the service model gets Disabled.
            Assert.AreEqual(ServiceModels.FilterUpdateInterval.Disabled, mapper.Map(new GeneralSettings { FiltersUpdatePeriod = 7200 }).FilterUpdateInterval);
        }

        [Test]
        public void NetworkSettingsRoundTripWithAManualProxy()
        {
            var mapper = new NetworkSettingsToNetworkSettingsMapper(new ProxySettingsMapper());
            var stored = new NetworkSettings
            {
                FilteringMode = Sollenix.Global.Model.Enums.FilteringMode.Proxy,
                DriverType = SolleNix.Utils.Base.DriverInstaller.DriverType.Kernel,
                SollenixProxyPort = 3129,
                IsFilterHttpsEnabled = true,
                CertificateValidDateTime = new System.DateTime(2030, 1, 2, 3, 4, 5, System.DateTimeKind.Utc),
                ProxySettings = new ProxySettings { ProxySettingsType = Sollenix.Global.Model.Enums.ProxySettingsType.Manual, ProxyHost = "proxy.example", ProxyPort = 3128, ProxyType = ServiceModels.ProxyType.Socks5 }
            };

            var service = mapper.Map(stored);
            var back = mapper.Map(service);

            // FilteringMode Proxy is carried as UseAsProxy true.
            Assert.IsTrue(service.UseAsProxy);
            Assert.AreEqual(ServiceModels.DriverType.Kernel, service.DriverType);
            // The int port 3128 travels as the string "3128", and the unset user name as an empty
            // string.
            Assert.AreEqual("3128", service.ProxySettings.ManualProxyConfiguration.Port);
            Assert.AreEqual("", service.ProxySettings.ManualProxyConfiguration.Username);
            Assert.AreEqual(Sollenix.Global.Model.Enums.FilteringMode.Proxy, back.FilteringMode);
            Assert.AreEqual(SolleNix.Utils.Base.DriverInstaller.DriverType.Kernel, back.DriverType);
            Assert.AreEqual(3129, back.SollenixProxyPort);
            // The UTC certificate date must survive the round trip exactly.
            Assert.AreEqual(stored.CertificateValidDateTime, back.CertificateValidDateTime);
            Assert.AreEqual("proxy.example", back.ProxySettings.ProxyHost);
            Assert.AreEqual(3128, back.ProxySettings.ProxyPort);
            // The manual proxy's type must come back through the ProxySettingsMapper unchanged.
            Assert.AreEqual(ServiceModels.ProxyType.Socks5, back.ProxySettings.ProxyType);
        }
    }
}
