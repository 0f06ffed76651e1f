/*
 * Runs the Sollenix.Core.Tools executable under mono as a child process and checks what it prints
 * and its exit code. Run passes the command line and writes an optional CertificateProperties
 * payload to stdin through StdinPayloadUtils. It returns the exit code and stdout followed by
 * stderr, and Result picks the value out of "command output is %...%". A fresh directory per test
 * holds the certificate store, which SOLLENIX_CERT_STORE_DIR points the child at, so separate runs
 * within a test share one store and installs do not carry over to the next test.
 */
using System;
using System.Diagnostics;
using System.IO;
using NUnit.Framework;
using Sollenix.Core.Certificate;
using SolleNix.Utils.Interop;

namespace Sollenix.Tests.Core
{
    /// <summary>
    /// The Sollenix.Core.Tools program (003) run under Mono as its callers run it: command line,
    /// certificate payload on stdin, result as "command output is %X%"; the certificate library is
    /// the stand-in libSollenixCoreTools beside the exe.
    /// </summary>
    [TestFixture, NonParallelizable]
    public class CoreToolsProgramTests
    {
        private string directory;

        [SetUp]
        public void SetUp()
        {
            directory = Path.Combine(Path.GetTempPath(), "sollenix-coretools-" + Path.GetRandomFileName());
            Directory.CreateDirectory(directory);
        }

        [TearDown]
        public void TearDown() => Directory.Delete(directory, true);

        private (int ExitCode, string Output) Run(string arguments, CertificateProperties payload = null)
        {
            var exe = Path.Combine(TestContext.CurrentContext.TestDirectory, "Sollenix.Core.Tools.exe");
            // The exe path is quoted so a test directory containing spaces stays one argument.
            var startInfo = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // Set only in the child's environment, not in this process.
            startInfo.EnvironmentVariables["SOLLENIX_CERT_STORE_DIR"] = Path.Combine(directory, "store");
            using (var process = Process.Start(startInfo))
            {
                // Stderr is read in the background while stdout is read to the end, so neither
                // pipe can fill up and block the child.
                var error = process.StandardError.ReadToEndAsync();
                if (payload != null)
                {
                    StdinPayloadUtils.WriteToStdin(process, StdinPayloadUtils.CreateStream(payload));
                }
                else
                {
                    // With no payload, stdin is closed so the child sees end of input instead of
                    // waiting; the "null certificateProperties" case relies on this.
                    process.StandardInput.Close();
                }

                var output = process.StandardOutput.ReadToEnd();
                // Waits at most 60 seconds, so a hung child fails the test instead of blocking it.
                Assert.IsTrue(process.WaitForExit(60000));
                return (process.ExitCode, output + error.Result);
            }
        }

        private static string Result(string output)
        {
            // Example: "command output is %AGPCR_SUCCESS%" gives AGPCR_SUCCESS; if the marker is
            // missing, the assert fails with the whole output as its message.
            var start = output.IndexOf("command output is %", StringComparison.Ordinal);
            Assert.GreaterOrEqual(start, 0, output);
            start += "command output is %".Length;
            return output.Substring(start, output.IndexOf('%', start) - start);
        }

        [Test]
        public void CertificateCommandsInstallCheckAndUninstallThePayloadCertificate()
        {
            var certificate = new CertificateProperties
            {
                Name = "SollenixTestCA",
                Subject = "CN=Sollenix Test CA",
                SystemStoreName = "Root",
                CertData = Convert.FromBase64String(CertificateUtilsTests.TestCaDer)
            };

            // Each Run is a new process; only the store directory carries state from one call to
            // the next.
            Assert.AreEqual("AGCICR_NOT_INSTALLED", Result(Run("/cert_is_installed SYSTEM", certificate).Output));
            Assert.AreEqual("AGPCR_SUCCESS", Result(Run("/cert_install FIREFOX", certificate).Output));
            Assert.AreEqual("AGCICR_INSTALLED", Result(Run("/cert_is_installed FIREFOX", certificate).Output));
            // The FIREFOX install left the SYSTEM store without the certificate.
            Assert.AreEqual("AGCICR_NOT_INSTALLED", Result(Run("/cert_is_installed SYSTEM", certificate).Output));
            var uninstall = Run("/cert_uninstall FIREFOX", certificate);
            Assert.AreEqual("AGPCR_SUCCESS", Result(uninstall.Output));
            Assert.AreEqual(0, uninstall.ExitCode);
            Assert.AreEqual("AGCICR_NOT_INSTALLED", Result(Run("/cert_is_installed FIREFOX", certificate).Output));
        }

        [Test]
        public void OldUninstallReadsTheCertificateFileNamedOnTheCommandLine()
        {
            var certPath = Path.Combine(directory, "SollenixTestCA.cer");
            File.WriteAllBytes(certPath, Convert.FromBase64String(CertificateUtilsTests.TestCaDer));
            var certificate = new CertificateProperties
            {
                Name = "SollenixTestCA", Subject = "CN=Sollenix Test CA", SystemStoreName = "Root",
                CertData = File.ReadAllBytes(certPath)
            };
            Assert.AreEqual("AGPCR_SUCCESS", Result(Run("/cert_install SYSTEM", certificate).Output));

            // This form takes the certificate from the file named on the command line, with no
            // stdin payload; the second run finds nothing left to remove and returns
            // AGPCR_SYS_NO_CERT.
            Assert.AreEqual("AGPCR_SUCCESS", Result(Run("/cert_old_uninstall \"" + certPath + "\" SYSTEM").Output));
            Assert.AreEqual("AGPCR_SYS_NO_CERT", Result(Run("/cert_old_uninstall \"" + certPath + "\" SYSTEM").Output));
        }

        [Test]
        public void DriverCommandsReachTheDriverInstaller()
        {
            // Uninstall reports completion and exits with 0 even though no driver was installed.
            var uninstall = Run("/drv_uninstall");
            Assert.AreEqual(0, uninstall.ExitCode, uninstall.Output);
            StringAssert.Contains("has been completed", uninstall.Output);

            // No drivers.bin here: the installer's own failure is reported and the exit code is not 0.
            var install = Run("/drv_install wfp");
            Assert.AreNotEqual(0, install.ExitCode);
            StringAssert.Contains("Error executing Sollenix.Core.Tools command", install.Output);
            // "wfp" leads to the adgnetworkwfpdrv.sys driver file, whose name shows up in the
            // reported error.
            StringAssert.Contains("adgnetworkwfpdrv.sys", install.Output);
        }

        /// <summary>
        /// Each case must fail with a non-zero exit, its own message and the usage text, and must
        /// print no result; the last case has valid arguments but no payload, because Run closes
        /// stdin.
        /// </summary>
        [TestCase("/unknown", "The operation (first argument) is not valid")]
        [TestCase("/drv_install ntfs", "The driver type (second argument) is not valid")]
        [TestCase("/cert_install", "Not enough arguments (1)")]
        [TestCase("/cert_install ROOT", "Store (second argument - ROOT->SYSTEM) is not valid")]
        [TestCase("/cert_old_uninstall", "The cert path (second argument) and/or store (third argument) is not valid")]
        [TestCase("/cert_install SYSTEM", "null certificateProperties")]
        public void BadCommandLinesAndAMissingPayloadEndInTheErrorAndUsage(string arguments, string message)
        {
            var run = Run(arguments);
            Assert.AreNotEqual(0, run.ExitCode);
            StringAssert.Contains(message, run.Output);
            StringAssert.Contains("Usage:", run.Output);
            StringAssert.DoesNotContain("command output is", run.Output);
        }

        [Test]
        public void NoArgumentsPrintsTheUsage()
        {
            // An empty command line prints the usage and, unlike the bad command lines, exits with
            // 0.
            var run = Run(string.Empty);
            Assert.AreEqual(0, run.ExitCode);
            StringAssert.Contains("Usage:", run.Output);
        }
    }
}
