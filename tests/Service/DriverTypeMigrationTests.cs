using NUnit.Framework;
using Sollenix.Commons.Application;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;
using Sollenix.Service.Upgrade.Migration;
using SolleNix.Utils.Base.DriverInstaller;

namespace Sollenix.Tests.Service
{
    /// <summary>
    /// On upgrade MigrationCorrectDriverTypeIfNeeded keeps a TDI choice only where this system allows TDI,
    /// else moves it to WFP; other driver types stay as they are.
    /// </summary>
    [TestFixture]
    public class DriverTypeMigrationTests
    {
        [Test]
        public void TdiFallsBackToWfpWhereNotAllowedAndOtherTypesStay()
        {
            var migration = new MigrationCorrectDriverTypeIfNeeded();
            var tdi = new SettingsConfiguration { NetworkSettings = new NetworkSettings { DriverType = DriverType.Tdi } };
            var tun = new SettingsConfiguration { NetworkSettings = new NetworkSettings { DriverType = DriverType.Tun } };

            migration.Apply(new SettingsConfiguration(), tdi);
            migration.Apply(new SettingsConfiguration(), tun);

            Assert.AreEqual(ApplicationUtils.IsTdiAllowed ? DriverType.Tdi : DriverType.Wfp, tdi.NetworkSettings.DriverType);
            Assert.AreEqual(DriverType.Tun, tun.NetworkSettings.DriverType);
        }
    }
}
