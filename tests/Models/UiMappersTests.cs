/*
 * Checks the UI-layer mappers in both directions. The Sciter mappers turn UI settings into Sciter
 * types and back. The ServiceMapping mappers turn service models into UI models, either as a new
 * object or written into an existing target, and turn UI models back into service models. Each
 * test builds one model, maps it one way or both ways, and asserts which fields survive unchanged
 * and which are translated, such as a disabled ClientHello split becoming size zero or an EV
 * certificate flag becoming a mode.
 */
using NUnit.Framework;
using Sollenix.Commons.Mapping;
using Sollenix.UI.Mappers;
using Sollenix.UI.Mappers.ServiceMapping;
using ServiceModels = Sollenix.Service.Models;
using UiModels = Sollenix.UI.Models;

namespace Sollenix.Tests.Models
{
    /// <summary>
    /// 020's mappers: service models to UI models (ServiceMapping) and UI models to the Sciter types and back.
    /// </summary>
    [TestFixture]
    public class UiMappersTests
    {
        /// <summary>
        /// Only the DNS fallback mode, the first custom fallback and FilterLocalhost are compared
        /// after the round trip, so other fields of WindowsAdvancedSettings may be left null here.
        /// </summary>
        [Test]
        public void AdvancedSettingsRoundTripThroughTheSciterTypes()
        {
            var settings = new UiModels.WindowsAdvancedSettings
            {
                FilterLocalhost = new UiModels.BooleanAdvancedSetting { Value = true, Enabled = true },
                DnsFallback = new UiModels.DnsFallbackSettings
                {
                    Mode = new UiModels.DnsFallbackModeAdvancedSetting { Value = UiModels.DnsFallbackMode.Custom, Enabled = true },
                    CustomFallbacks = new UiModels.RepeatedStringAdvancedSetting { Enabled = true }
                }
            };
            // The initializer never assigns CustomFallbacks.Value, so this Add depends on
            // RepeatedStringAdvancedSetting creating its own list.
            settings.DnsFallback.CustomFallbacks.Value.Add("tls://dns.example");

            var sciter = new UiToSciterMapper().MapToSciter(settings);
            // The Sciter object from the first mapper is the only link between the two mappers;
            // they are separate instances with no shared state.
            var back = new SciterToUiMapper().MapToUi(sciter);

            Assert.AreEqual(settings.DnsFallback.Mode.Value, back.DnsFallback.Mode.Value);
            Assert.AreEqual("tls://dns.example", back.DnsFallback.CustomFallbacks.Value[0]);
            Assert.IsTrue(back.FilterLocalhost.Value);
            // The cast picks the AdblockingSettings overload of MapToSciter, and a null input
            // comes back as null instead of throwing.
            Assert.IsNull(new UiToSciterMapper().MapToSciter((UiModels.AdblockingSettings)null));
        }

        [Test]
        public void DnsProtectionSettingsFromTheServiceMirrorTheCustomServerList()
        {
            // The DnsServer AutoMapper passed in maps each custom server entry, which carries Uid,
            // Name and Address in both directions.
            var mapper = new DnsProtectionSettingsServiceMapper(new AutoMapper<ServiceModels.DnsServer, UiModels.DnsServer>());
            var service = new ServiceModels.DnsProtectionSettings { Enabled = true };
            service.CustomDnsServers.Add(new ServiceModels.DnsServer { Uid = "c", Name = "Custom", Address = "192.0.2.53" });
            var target = new UiModels.DnsProtectionSettings();
            // The target already holds an "old" entry, so the count of 1 after mapping shows that
            // the list is replaced, not appended to.
            target.CustomDnsServers.Add(new UiModels.DnsServer { Uid = "old" });

            mapper.Map(service, target);

            Assert.IsTrue(target.Enabled);
            Assert.AreEqual(1, target.CustomDnsServers.Count);
            Assert.AreEqual("192.0.2.53", target.CustomDnsServers[0].Address);
            // Map with one argument goes the other way, from UI back to a new service model, so
            // "Custom" has to survive both directions.
            Assert.AreEqual("Custom", mapper.Map(target).CustomDnsServers[0].Name);
        }

        [Test]
        public void RepeatedStringSettingMappedIntoAReusedObjectReplacesItsValues()
        {
            var mapper = new RepeatedStringAdvancedSettingServiceMapper();
            var service = new ServiceModels.RepeatedStringAdvancedSetting { Enabled = true };
            service.Value.Add("a");
            var target = mapper.Map(service);

            // The same service model is mapped a second time into the object the first Map
            // returned; the values must read ["a"], not ["a","a"].
            mapper.Map(service, target);

            CollectionAssert.AreEqual(new[] { "a" }, target.Value);
            Assert.IsTrue(target.Enabled);
        }

        [Test]
        public void AntiDpiConfigurationRoundTripKeepsADisabledClientHelloSplitOff()
        {
            var mapper = new AntiDpiConfigurationServiceMapper();
            var ui = new UiModels.AntiDpiConfiguration
            {
                Enabled = true,
                ClientHelloSplitSettings = new UiModels.ClientHelloSplitSettings { Enabled = false, FragmentSize = 7, Strategy = UiModels.ClientHelloSplitStrategy.SplitTlsRecordAtEndOfSni },
                HttpSplitSettings = new UiModels.HttpSplitSettings { Enabled = true, FragmentSize = 40 }
            };

            // The UI side has the split disabled but holds size 7 and SplitTlsRecordAtEndOfSni;
            // both are dropped on the way to the service.
            var service = mapper.Map(ui);
            // Mapping back reads fragment size 0 as disabled, while the HTTP split and its size of
            // 40 come through unchanged.
            var back = mapper.Map(service);

            // Off goes to the service as size zero with the preset's default strategy.
            Assert.AreEqual(0u, service.ClientHelloSplitFragmentSize);
            Assert.AreEqual(ServiceModels.ClientHelloSplitStrategy.SplitPacketAtSpecifiedOffset, service.ClientHelloSplitStrategy);
            Assert.IsFalse(back.ClientHelloSplitSettings.Enabled);
            Assert.IsTrue(back.Enabled && back.HttpSplitSettings.Enabled);
            Assert.AreEqual(40u, back.HttpSplitSettings.FragmentSize);
            // A strategy that needs no offset is on without a size; an unknown one shows the default.
            var sni = mapper.Map(new ServiceModels.AntiDpiConfiguration { ClientHelloSplitStrategy = ServiceModels.ClientHelloSplitStrategy.SplitTlsRecordAtStartOfSni });
            Assert.IsTrue(sni.ClientHelloSplitSettings.Enabled);
            // A service model with no strategy set shows SplitPacketAtSpecifiedOffset in the UI.
            Assert.AreEqual(UiModels.ClientHelloSplitStrategy.SplitPacketAtSpecifiedOffset, mapper.Map(new ServiceModels.AntiDpiConfiguration()).ClientHelloSplitSettings.Strategy);
        }

        [Test]
        public void HttpsSettingsEvCertificateFlagBecomesTheModeAndBack()
        {
            var mapper = new HttpsSettingsServiceMapper();

            // The service flag true becomes FilterEvCertificateMode.All.
            Assert.AreEqual(UiModels.FilterEvCertificateMode.All, mapper.Map(new ServiceModels.HttpsSettings { FilterEVCertificate = true }).FilterEVCertificateMode);
            Assert.IsTrue(mapper.Map(new UiModels.HttpsSettings { FilterEVCertificateMode = UiModels.FilterEvCertificateMode.All }).FilterEVCertificate);
            // Of the two modes tried, only All gives FilterEVCertificate true; Selected gives
            // false.
            Assert.IsFalse(mapper.Map(new UiModels.HttpsSettings { FilterEVCertificateMode = UiModels.FilterEvCertificateMode.Selected }).FilterEVCertificate);
        }
    }
}
