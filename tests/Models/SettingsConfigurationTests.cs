/*
 * Checks that a SettingsConfiguration printed with ToString(false) is JSON that Newtonsoft reads
 * back into the same type, keeping nested protection, network and DNS values. It also checks that
 * printing itself fills the obsolete selected DNS server on the original object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using NUnit.Framework;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;

namespace Sollenix.Tests.Models
{
    [TestFixture]
    public class SettingsConfigurationTests
    {
        [Test]
        public void ConfigurationPrintsAsJsonThatReadsBack()
        {
            var configuration = new SettingsConfiguration
            {
                ProtocolVersion = "2.0",
                ProtectionSettings = new ProtectionSettings
                {
                    IsAdBlockerEnabled = true,
                    StealthModeSettings = new StealthModeSettings { BlockTrackers = true, CustomIp = "192.0.2.1" }
                },
                NetworkSettings = new NetworkSettings { SollenixProxyPort = 3128, ProxySettings = new ProxySettings { ProxyHost = "proxy.example", ProxyPassword = "secret" } },
                DnsSettings = new DnsSettings { IsEnabled = true, CustomDnsServers = new List<DnsServerExt> { new DnsServerExt { Uid = "c", Address = "192.0.2.53" } } },
            };

            // The text produced by ToString(false) is fed straight to the JSON deserializer, so it
            // must be complete JSON.
            var json = configuration.ToString(false);
            var back = JsonConvert.DeserializeObject<SettingsConfiguration>(json);

            Assert.AreEqual("2.0", back.ProtocolVersion);
            Assert.IsTrue(back.ProtectionSettings.IsAdBlockerEnabled);
            Assert.AreEqual("192.0.2.1", back.ProtectionSettings.StealthModeSettings.CustomIp);
            Assert.AreEqual(3128, back.NetworkSettings.SollenixProxyPort);
            // A value inside a nested list must survive the round trip.
            Assert.AreEqual("192.0.2.53", back.DnsSettings.CustomDnsServers[0].Address);
            // Printing fills the obsolete selected server the front end expects.
            Assert.IsNotNull(configuration.DnsSettings.SelectedServer);
        }
    }
}
