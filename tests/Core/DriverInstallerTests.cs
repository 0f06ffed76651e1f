/*
 * Checks SolleNixDriverInstaller's answers for a driver type, and that Install fails with
 * StartDriverFailedException when there is no driver to install. Each test disposes of its
 * installer, and the fixture runs non-parallel.
 */
using System;
using NUnit.Framework;
using SolleNix.Utils.Base.DriverInstaller;
using Sollenix.Core.Api.Driver;
using Sollenix.CoreApi.Driver;

namespace Sollenix.Tests.Core
{
    /// <summary>
    /// The driver install decision of the installer the service registers (SolleNixDriverInstaller
    /// over ExtendedDriverInstaller, which hands the install to the tools program beside it).
    /// </summary>
    [TestFixture, NonParallelizable]
    public class DriverInstallerTests
    {
        [Test]
        public void InstallGoesThroughToolsAndFailsWithoutDriver()
        {
            using (var installer = new SolleNixDriverInstaller())
            {
                var events = 0;
                // Both handlers add to one counter, so the count of 2 below shows that
                // BeforeInstall and AfterInstall each fired even though the install threw.
                installer.BeforeInstall += (s, e) => events++;
                installer.AfterInstall += (s, e) => events++;

                Assert.IsTrue(installer.ShouldReinstall(DriverType.WsSecure));
                Assert.AreEqual("adgnetworkwfpdrv", installer.GetDriverName(DriverType.WsSecure));
                Assert.Throws<StartDriverFailedException>(() => installer.Install(DriverType.WsSecure));
                Assert.AreEqual(2, events);
            }
        }

        [Test]
        public void TypeWithoutDriverIsNotInstalled()
        {
            using (var installer = new SolleNixDriverInstaller())
            {
                // Sock has no driver name, and installing it is an argument error rather than a
                // start failure.
                Assert.IsNull(installer.GetDriverName(DriverType.Sock));
                Assert.Throws<ArgumentException>(() => installer.Install(DriverType.Sock));
            }
        }
    }
}
