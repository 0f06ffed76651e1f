/*
 * Runs the driver removal tool's non-public static Main by reflection inside a fresh temporary
 * working directory, captures what it prints to the console and reads the log it writes under
 * Logs. SetUp and TearDown switch the process-wide current directory and restore it, so the tool's
 * relative log path lands in a per-test directory that is deleted afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using NUnit.Framework;

namespace Sollenix.Tests.Tools
{
    /// <summary>
    /// Sollenix.DriverRemovalTool.exe through its own Main, in a scratch working directory (its log
    /// path is relative to it).
    /// </summary>
    [TestFixture]
    public class DriverRemovalToolTests
    {
        private string m_OldDirectory;
        private string m_WorkDirectory;

        [SetUp]
        public void SetUp()
        {
            m_OldDirectory = Environment.CurrentDirectory;
            m_WorkDirectory = Path.Combine(Path.GetTempPath(), "drt_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_WorkDirectory);
            Environment.CurrentDirectory = m_WorkDirectory;
        }

        [TearDown]
        public void TearDown()
        {
            Environment.CurrentDirectory = m_OldDirectory;
            Directory.Delete(m_WorkDirectory, true);
        }

        private static string RunMain(params string[] args)
        {
            // Passing true for throwOnError makes a missing tool assembly fail the test at once.
            // Main is looked up only as non-public static, so if it were public the lookup would
            // return null and the Invoke below would throw.
            var main = Type.GetType("Sollenix.DriverRemovalTool.Program, Sollenix.DriverRemovalTool", true)
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            var oldOut = Console.Out;
            var output = new StringWriter();
            // Console output is redirected only for this call and restored in finally, so a
            // throwing Main cannot leave later output going into this StringWriter.
            Console.SetOut(output);
            try
            {
                // The string array is wrapped in an object array so that it reaches Main as its
                // single parameter rather than being spread into separate arguments.
                main.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(oldOut);
            }

            return output.ToString();
        }

        [Test]
        public void RemoveStopsUnregistersAndDeletesEveryDriverInTurn()
        {
            RunMain("/remove");

            var log = File.ReadAllText(Path.Combine("Logs", "Driver_removal_log.txt"));
            StringAssert.Contains("Try to delete drivers", log);
            // IndexOf yields -1 for a missing line. The next two asserts require every driver path
            // to be present and the four positions to ascend, so the drivers must be handled in
            // exactly this listed order.
            var positions = new[] { "adgnetworkwfpdrv.sys", "adgnetworktdidrv.sys", "adgnetworkwfp.sys", "adgnetworktdi.sys" }
                .Select(name => log.IndexOf("Deleting driver: " + Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "drivers", name), StringComparison.Ordinal))
                .ToArray();
            Assert.That(positions, Is.All.GreaterThanOrEqualTo(0));
            Assert.That(positions, Is.Ordered);
            // Here neither sc nor SollenixNetReg can be started: each failure is logged, and every
            // driver still reaches its file check.
            StringAssert.Contains("Cannot execute sc stop adgnetworktdi", log);
            // Splitting on "Not found" gives one more piece than there are occurrences, so
            // subtracting one counts them: exactly four, one per driver.
            Assert.AreEqual(4, log.Split(new[] { "Not found" }, StringSplitOptions.None).Length - 1);
        }

        [Test]
        public void MissingOrUnknownArgumentsAreRefusedWithoutLogging()
        {
            StringAssert.Contains("This is internal tool, do not use it", RunMain());
            StringAssert.Contains("Invalid arguments", RunMain("/Remove"));
            // Neither refused call created a Logs directory, so arguments are rejected before any
            // logging starts.
            Assert.IsFalse(Directory.Exists("Logs"));
        }
    }
}
