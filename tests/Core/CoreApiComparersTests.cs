/*
 * Checks CoreEqualsHelper.Equals over whole CoreApiConfiguration graphs once the comparers are
 * registered. The Configuration helper builds a new object graph on each call, so an equal result
 * has to come from comparing values, not references. Each unequal pair differs in one setting,
 * which shows that this setting takes part in the comparison.
 */
using System.Collections.Generic;
using NUnit.Framework;
using SolleNix.Utils.Base.DriverInstaller;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.CoreApi;
using Sollenix.CoreApi.Api;
using Sollenix.CoreApi.Driver.Configuration;

namespace Sollenix.Tests.Core
{
    /// <summary>
    /// The configuration comparers the core API's reload decision rests on, registered and resolved
    /// as the core API does (CoreEqualsHelper over TinyIoC).
    /// </summary>
    [TestFixture]
    public class CoreApiComparersTests
    {
        private static CoreApiConfiguration Configuration(DriverType driverType, int listenPort)
        {
            return new CoreApiConfiguration
            {
                DriverConfiguration = new DriverConfiguration { IsEnabled = true, DriverType = driverType, ExcludedIpRanges = new List<string> { "10.0.0.0/8" } },
                ProxyServerConfiguration = new ProxyServerConfiguration
                {
                    ListenPort = listenPort,
                    ListenAddress = "127.0.0.1",
                    HttpDowngradeAppNames = new List<string> { "app.exe" },
                    KeepAliveSettings = new KeepAliveSettings(),
                    HttpsFilteringConfiguration = new HttpsFilteringConfiguration(),
                },
            };
        }

        [Test]
        public void ComparersTellChangedConfigurationParts()
        {
            // Registration comes before any Equals call, because the comparers are resolved from
            // the container it fills.
            CoreEqualsHelper.RegisterEqualityComparers();

            Assert.IsTrue(CoreEqualsHelper.Equals(Configuration(DriverType.WsSecure, 3128), Configuration(DriverType.WsSecure, 3128)));
            // Only the driver type differs here, and only the listen port on the next line.
            Assert.IsFalse(CoreEqualsHelper.Equals(Configuration(DriverType.WsSecure, 3128), Configuration(DriverType.Standard, 3128)));
            Assert.IsFalse(CoreEqualsHelper.Equals(Configuration(DriverType.WsSecure, 3128), Configuration(DriverType.WsSecure, 3129)));
            // Two nulls compare equal; a configuration against null compares unequal.
            Assert.IsTrue(CoreEqualsHelper.Equals<DriverConfiguration>(null, null));
            Assert.IsFalse(CoreEqualsHelper.Equals(Configuration(DriverType.WsSecure, 3128).DriverConfiguration, null));
        }
    }
}
