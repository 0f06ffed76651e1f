/*
 * Starts Sollenix.Tools.exe as a child mono process for each command, optionally writes a
 * certificate payload to its standard input, and asserts on the combined standard output and error
 * text. Each test gets a fresh temporary directory whose store subdirectory is passed on through
 * SOLLENIX_CERT_STORE_DIR. Certificate state therefore carries over between the calls of one test
 * but not between tests. Every run must exit with code 0 within a minute.
 */
using System;
using System.Diagnostics;
using System.IO;
using NUnit.Framework;
using Sollenix.Core.Certificate;
using Sollenix.Tests.Core;
using SolleNix.Utils.Interop;

namespace Sollenix.Tests.Tools
{
    /// <summary>
    /// The Sollenix.Tools program (022) run under Mono from its own Main: each command reaches its
    /// action through ToolsActionsResolver; a command that is unknown or declines its arguments
    /// prints the usage. Certificates go to the stand-in libSollenixCoreTools beside the exe.
    /// </summary>
    [TestFixture, NonParallelizable]
    public class SollenixToolsProgramTests
    {
        private string directory;

        [SetUp]
        public void SetUp()
        {
            directory = Path.Combine(Path.GetTempPath(), "sollenix-tools-" + Path.GetRandomFileName());
            Directory.CreateDirectory(directory);
        }

        [TearDown]
        public void TearDown() => Directory.Delete(directory, true);

        private string Run(string arguments, CertificateProperties payload = null)
        {
            var exe = Path.Combine(TestContext.CurrentContext.TestDirectory, "Sollenix.Tools.exe");
            var startInfo = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // The certificate store location comes from this variable, so installs within one test
            // see each other, and TearDown removes the whole directory.
            startInfo.EnvironmentVariables["SOLLENIX_CERT_STORE_DIR"] = Path.Combine(directory, "store");
            using (var process = Process.Start(startInfo))
            {
                // Standard error is drained asynchronously while standard output is read
                // synchronously. Reading the two streams one after the other could block if the
                // child filled the buffer of the pipe not being read.
                var error = process.StandardError.ReadToEndAsync();
                if (payload != null)
                {
                    StdinPayloadUtils.WriteToStdin(process, StdinPayloadUtils.CreateStream(payload));
                }
                else
                {
                    // Closing stdin when there is no payload gives the child end of input at once,
                    // instead of leaving a read waiting for data that never comes.
                    process.StandardInput.Close();
                }

                var output = process.StandardOutput.ReadToEnd();
                // WaitForExit returns false after 60000 ms, which fails the test instead of
                // hanging it.
                Assert.IsTrue(process.WaitForExit(60000));
                // Main ends with exit code 0 whatever the command's result.
                Assert.AreEqual(0, process.ExitCode, output);
                // error.Result is taken only after the process has exited, so the complete stderr
                // text is appended after stdout.
                return output + error.Result;
            }
        }

        [Test]
        public void CertificateCommandsAnswerFromTheStdinPayload()
        {
            var certificate = new CertificateProperties
            {
                Name = "SollenixTestCA",
                Subject = "CN=Sollenix Test CA",
                SystemStoreName = "Root",
                CertData = Convert.FromBase64String(CertificateUtilsTests.TestCaDer)
            };

            // All five calls share one store: install, check that it shows under SYSTEM but not
            // under FIREFOX, uninstall, then check that it is gone.
            StringAssert.Contains("command output is %AGPCR_SUCCESS%", Run("/cert_install SYSTEM", certificate));
            StringAssert.Contains("command output is %AGCICR_INSTALLED%", Run("/cert_is_installed SYSTEM", certificate));
            StringAssert.Contains("command output is %AGCICR_NOT_INSTALLED%", Run("/cert_is_installed FIREFOX", certificate));
            StringAssert.Contains("command output is %AGPCR_SUCCESS%", Run("/cert_uninstall SYSTEM", certificate));
            StringAssert.Contains("command output is %AGCICR_NOT_INSTALLED%", Run("/cert_is_installed SYSTEM", certificate));
        }

        [Test]
        public void DriverInstallReachesTheInstallerWhichFailsWithoutTheDriverFiles()
        {
            var output = Run("/drv_install wfp");
            // The installer's name and the driver file name both appear in the output, followed by
            // the usage. The command therefore reached DriverInstaller.Install, failed there, and
            // the usage was printed.
            StringAssert.Contains("Sollenix.Tools.DriverInstaller.Install", output);
            StringAssert.Contains("adgnetworkwfpdrv.sys", output);
            StringAssert.Contains("Usage:", output);
        }

        [TestCase("/drv_uninstall")]
        [TestCase("/clean_runouce")]
        [TestCase("/removeCert")]
        [TestCase("/runService")]
        [TestCase("/stopService")]
        [TestCase("/uninstall")]
        // No UI runs here: the tool starts it, waits 10 s for its start message and gives up.
        [TestCase("/customProtocol sollenix://add?url=x")]
        public void CommandsThatFinishHerePrintNoUsage(string arguments)
        {
            // The output may be empty; these checks only rule out usage text and any printed
            // exception.
            var output = Run(arguments);
            StringAssert.DoesNotContain("Usage:", output);
            StringAssert.DoesNotContain("Exception", output);
        }

        [TestCase("")]
        [TestCase("/unknown")]
        [TestCase("/drv_install ntfs")]
        [TestCase("/cert_install ROOT")]
        [TestCase("/cert_old_uninstall")]
        [TestCase("/customProtocol")]
        // No driver file to schedule for removal: the action declines.
        [TestCase("/drv_cleanup_reboot")]
        public void UnknownCommandsAndMissingArgumentsPrintTheUsage(string arguments)
        {
            var output = Run(arguments);
            StringAssert.Contains("Usage:", output);
            // The absence of a "command output is" line shows the command was turned away before
            // any action result was printed.
            StringAssert.DoesNotContain("command output is", output);
        }

        [Test]
        public void CertificateCommandWithoutPayloadFailsAndPrintsTheUsage()
        {
            // With stdin closed there is no payload to read, so the command throws, and the
            // exception text is printed along with the usage.
            var output = Run("/cert_is_installed SYSTEM");
            StringAssert.Contains("Exception", output);
            StringAssert.Contains("Usage:", output);
            StringAssert.DoesNotContain("command output is", output);
        }
    }
}
