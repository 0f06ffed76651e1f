using System.Collections.Generic;
using Microsoft.Win32;
using NUnit.Framework;
using Sollenix.CoreApi.Driver;
using Sollenix.CoreApi.Driver.Configuration;

namespace Sollenix.Tests.Core
{
    /// <summary>
    /// The service's conflicting-driver monitor (DriverManagementService over the installer the service registers):
    /// each scan of the services registry key reports only the drivers that were not there at the scan before.
    /// The native driver API it hands other calls to (032 DriverApi) is not reached here; DriverStartTests goes through it.
    /// </summary>
    [TestFixture, NonParallelizable]
    public class DriverManagementServiceTests
    {
        [Test]
        public void MonitorReportsAConflictingDriverOnlyWhenItAppears()
        {
            var key = @"System\CurrentControlSet\Services\" + KnownServiceNames.Warp.WarpDriver;
            var reported = new List<InstalledDriver>();
            using (var installer = new SolleNixDriverInstaller())
            using (var service = new DriverManagementService(null, installer))
            {
                service.DriverInstalled += (sender, driver) => reported.Add(driver);
                service.StartDriverInstalledMonitor();
                Registry.LocalMachine.CreateSubKey(key).Dispose();
                try
                {
                    service.StopDriverInstalledMonitor();
                    service.StartDriverInstalledMonitor();
                    service.StopDriverInstalledMonitor();
                    service.StartDriverInstalledMonitor();
                }
                finally
                {
                    Registry.LocalMachine.DeleteSubKeyTree(key, false);
                }

                Assert.That(reported, Is.EqualTo(new[] { InstalledDriver.Warp }));
                Assert.That(service.InstalledDriver, Is.EqualTo(InstalledDriver.Warp));
            }
        }
    }
}
