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
            settings.DnsFallback.CustomFallbacks.Value.Add("tls://dns.example");

            var sciter = new UiToSciterMapper().MapToSciter(settings);
            var back = new SciterToUiMapper().MapToUi(sciter);

            Assert.AreEqual(settings.DnsFallback.Mode.Value, back.DnsFallback.Mode.Value);
            Assert.AreEqual("tls://dns.example", back.DnsFallback.CustomFallbacks.Value[0]);
            Assert.IsTrue(back.FilterLocalhost.Value);
            Assert.IsNull(new UiToSciterMapper().MapToSciter((UiModels.AdblockingSettings)null));
        }

        [Test]
        public void DnsProtectionSettingsFromTheServiceMirrorTheCustomServerList()
        {
            var mapper = new DnsProtectionSettingsServiceMapper(new AutoMapper<ServiceModels.DnsServer, UiModels.DnsServer>());
            var service = new ServiceModels.DnsProtectionSettings { Enabled = true };
            service.CustomDnsServers.Add(new ServiceModels.DnsServer { Uid = "c", Name = "Custom", Address = "192.0.2.53" });
            var target = new UiModels.DnsProtectionSettings();
            target.CustomDnsServers.Add(new UiModels.DnsServer { Uid = "old" });

            mapper.Map(service, target);

            Assert.IsTrue(target.Enabled);
            Assert.AreEqual(1, target.CustomDnsServers.Count);
            Assert.AreEqual("192.0.2.53", target.CustomDnsServers[0].Address);
            Assert.AreEqual("Custom", mapper.Map(target).CustomDnsServers[0].Name);
        }

        [Test]
        public void RepeatedStringSettingMappedIntoAReusedObjectReplacesItsValues()
        {
            var mapper = new RepeatedStringAdvancedSettingServiceMapper();
            var service = new ServiceModels.RepeatedStringAdvancedSetting { Enabled = true };
            service.Value.Add("a");
            var target = mapper.Map(service);

            mapper.Map(service, target);

            CollectionAssert.AreEqual(new[] { "a" }, target.Value);
            Assert.IsTrue(target.Enabled);
        }
    }
}
