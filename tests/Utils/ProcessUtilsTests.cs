/*
 * Checks that ProcessUtils.GetProcessesByPath, given a bare executable name with no folder,
 * returns a collection that holds the running test process.
 */
using System.Diagnostics;
using System.Linq;
using NUnit.Framework;
using SolleNix.Utils.Windows;

namespace Sollenix.Tests.Utils
{
    [TestFixture]
    public class ProcessUtilsTests
    {
        [Test]
        public void ABareExecutableNameFindsTheProcessesOfThatName()
        {
            // ConnectionKiller tracks the browsers by their executable names (firefox.exe ...).
            var current = Process.GetCurrentProcess();

            // ProcessName has no extension, so ".exe" is appended to form the file name.
            var found = ProcessUtils.GetProcessesByPath(current.ProcessName + ".exe");

            Assert.IsNotNull(found);
            Assert.IsTrue(found.Any(p => p.Id == current.Id));
        }
    }
}
