/*
 * Calls Uninstall.Start directly, in both standard and advanced mode, inside a fresh temporary
 * working directory with the logger pointed at the uninstall log file name. It then asserts on the
 * order of records in that log. SetUp also writes a small Sollenix_*.log in the temp folder for
 * the standard run to collect and zip. TearDown resets the logger file name to null, restores the
 * working directory and deletes both the directory and that file.
 */
using System;
using System.IO;
using System.Linq;
using Ionic.Zip;
using NUnit.Framework;
using Sollenix.Shared;
using Sollenix.UninstallUtility;

namespace Sollenix.Tests.Tools
{
    /// <summary>
    /// The uninstall utility's jobs through Uninstall.Start, which its form's Uninstall button runs,
    /// with the log file its Program sets, in a scratch working directory.
    /// </summary>
    [TestFixture]
    public class UninstallUtilityTests
    {
        private string m_OldDirectory;
        private string m_WorkDirectory;
        private string m_InstallerLog;

        [SetUp]
        public void SetUp()
        {
            m_OldDirectory = Environment.CurrentDirectory;
            m_WorkDirectory = Path.Combine(Path.GetTempPath(), "unu_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_WorkDirectory);
            Environment.CurrentDirectory = m_WorkDirectory;
            // The logger's file name is global state. It is set per test here and cleared in
            // TearDown before the directory it points into is deleted.
            Logger.SetFileName(Uninstall.LOG_FILE_NAME);
            // The test later looks for this file, by its name, under Installer_Logs in the zip, so
            // its prefix and extension have to match what the collecting step picks up.
            m_InstallerLog = Path.Combine(Path.GetTempPath(), "Sollenix_" + Guid.NewGuid().ToString("N") + ".log");
            File.WriteAllText(m_InstallerLog, "installer log");
        }

        [TearDown]
        public void TearDown()
        {
            Logger.SetFileName(null);
            Environment.CurrentDirectory = m_OldDirectory;
            Directory.Delete(m_WorkDirectory, true);
            File.Delete(m_InstallerLog);
        }

        private static string ReadLog()
        {
            return File.ReadAllText(Path.Combine("Logs", "Sollenix_uninstall_log.txt"));
        }

        private static void AssertInOrder(string log, params string[] records)
        {
            // Each record's first occurrence is taken. All of them must be found and their
            // positions must ascend, so a step that is reordered or skipped fails with the record
            // list as the message.
            var positions = records.Select(record => log.IndexOf(record, StringComparison.Ordinal)).ToArray();
            Assert.That(positions, Is.All.GreaterThanOrEqualTo(0), string.Join(", ", records));
            Assert.That(positions, Is.Ordered);
        }

        [Test]
        public void StandardUninstallRunsEveryStepInOrderAndZipsTheLogs()
        {
            Uninstall.Start(false);

            var log = ReadLog();
            StringAssert.DoesNotContain("Starting advanced uninstall", log);
            AssertInOrder(log,
                "Collecting installer logs from",
                "Trying to kill Sollenix processes",
                "Trying to find Sollenix install location",
                "Trying to remove Sollenix service",
                "Trying to remove program data directory",
                "Removing driver registration",
                "Removing Sollenix shortcut",
                "Trying to remove from startup",
                "Trying to remove Sollenix from start menu",
                "Trying to remove helper files",
                "Trying to remove entry from product codes",
                "Trying to remove Sollenix from local machine",
                "Removing package cache",
                "Removing certificates",
                "Starting removing the user scheme",
                "Starting unregistering browser extension host",
                "Starting removing old installer logs",
                "Starting compressing logs",
                "Logs successfully compressed",
                "Uninstall finished");

            // The driver step ran Sollenix.DriverRemovalTool.exe /remove, which logs beside it.
            StringAssert.Contains("Try to delete drivers", File.ReadAllText(Path.Combine("Logs", "Driver_removal_log.txt")));

            // Single requires exactly one zip matching *log_*.zip anywhere under the work
            // directory.
            var zipPath = Directory.GetFiles(m_WorkDirectory, "*log_*.zip", SearchOption.AllDirectories).Single();
            using (var zip = ZipFile.Read(zipPath))
            {
                var names = zip.Entries.Select(entry => entry.FileName).ToList();
                // Entry names use forward slashes: the installer log sits under Installer_Logs and
                // the uninstall log under Logs.
                Assert.That(names, Has.Some.EqualTo("Installer_Logs/" + Path.GetFileName(m_InstallerLog)));
                Assert.That(names, Has.Some.EqualTo("Logs/Sollenix_uninstall_log.txt"));
            }
        }

        [Test]
        public void AdvancedUninstallResetsSecurityFirstAndFailingStepsDoNotStopTheRest()
        {
            // Passing true selects the advanced path, whose security reset steps are logged before
            // the standard steps.
            Uninstall.Start(true);

            var log = ReadLog();
            // Here secedit and the registry ACL calls fail: each failure is
            // logged in its own step and the next step runs.
            AssertInOrder(log,
                "Starting advanced uninstall",
                "Restoring default security templates",
                "Cannot execute secedit",
                "Trying to change registry ownership",
                "Failed to change registry ownership",
                "Collecting installer logs from",
                "Removing driver registration",
                "Uninstall finished");
        }
    }
}
