/*
 * Drives the bootstrapper through BurnHost's engine and checks detection, planning, applying, the
 * wizard's steps and the resulting exit codes. Every test runs BurnHost.Start before reading
 * SollenixBootstrap.Instance, which then holds a tracker, a configuration loader and utils, with
 * the startup flags set to quiet. Assigning Navigator.Steps runs the quiet wizard through plan and
 * apply to its last step, while engine.Plan alone plans and applies without a wizard.
 * engine.ApplyStatus, set before either, decides the outcome.
 */
namespace Sollenix.Tests.Installer
{
    using System;
    using System.Linq;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using NUnit.Framework;
    using Sollenix.Burn;
    using Sollenix.Burn.ViewModels;
    using SolleNix.Utils.Installer.Enum;

    [TestFixture]
    public class InstallerWizardTests
    {
        [Test]
        public void EngineRunsBootstrapperWhichDetectsAndQuitsWhenAnotherCopyRuns()
        {
            var engine = BurnHost.NewEngine();

            var exitCode = BurnHost.Start(engine, LaunchAction.Install);

            // Start returns 0 and the engine's exit code stays 0 even though the run quits early
            // on finding another copy, and the log still shows detection completing.
            Assert.AreEqual(0, exitCode);
            Assert.AreEqual(0, engine.ExitCode);
            Assert.That(engine.LogLines, Has.Some.Contains("Detect complete"));
            Assert.That(engine.LogLines, Has.Some.Contains("Found an other instance running"));
            Assert.IsFalse(SollenixBootstrap.Instance.OperationTracker.AlreadyInstalled);
            var configuration = SollenixBootstrap.Instance.InstallationConfigurationLoader.InstallerConfiguration;
            // These values are the ones BurnHost's configuration server serves, so the download
            // happened during Start.
            Assert.AreEqual("1001,1002", configuration.RegistrationAids);
            Assert.AreEqual("2001", configuration.YandexAids);
        }

        /// <summary>
        /// 0x80070643 is the HRESULT form of Win32 error 0x643, which is 1603. It maps to exit code
        /// 1603 and Error with the package left Absent, while status 0 gives 0, Success and
        /// Present.
        /// </summary>
        [TestCase(0, 0, OperationResult.Success, PackageState.Present)]
        [TestCase(unchecked((int)0x80070643), 1603, OperationResult.Error, PackageState.Absent)]
        public void QuietInstallWizardPlansAppliesAndQuitsWithExitCode(int status, int exitCode, OperationResult result, PackageState state)
        {
            var engine = BurnHost.NewEngine();
            BurnHost.Start(engine, LaunchAction.Install);
            engine.ApplyStatus = status;
            var navigator = new Navigator();

            navigator.Steps = BurnHost.CreateSteps(navigator);

            var tracker = SollenixBootstrap.Instance.OperationTracker;
            Assert.AreEqual(LaunchAction.Install, engine.PlannedAction);
            Assert.IsTrue(engine.Applied);
            Assert.AreEqual(result, tracker.OperationResult);
            // Progress ends at 100 and the wizard ends on the result step whether the apply
            // succeeded or failed.
            Assert.AreEqual(100, tracker.Progress);
            Assert.AreEqual(state, engine.Packages[0].State);
            Assert.AreEqual("InstallResultViewModel", navigator.ActiveStep.GetType().Name);
            Assert.AreEqual(exitCode, engine.ExitCode);
        }

        [Test]
        public void QuietUninstallWizardRemovesThePackageAndQuitsWithExitCode()
        {
            var engine = BurnHost.NewEngine(PackageState.Present);
            BurnHost.Start(engine, LaunchAction.Uninstall);
            var navigator = new Navigator();

            navigator.Steps = BurnHost.CreateSteps(navigator);

            Assert.AreEqual(LaunchAction.Uninstall, engine.PlannedAction);
            Assert.AreEqual(PackageState.Absent, engine.Packages[0].State);
            Assert.AreEqual(0, engine.ExitCode);
        }

        [Test]
        public void StepsFollowTheOperation()
        {
            BurnHost.Start(BurnHost.NewEngine(), LaunchAction.Install);
            var install = BurnHost.CreateSteps(new Navigator()).Select(s => s.GetType().Name).ToArray();
            Assert.AreEqual(new[] { "LicenseAgreementViewModel", "InstallProgressViewModel", "InstallResultViewModel" }, install);

            // With the main package already Present, an install counts as a minor upgrade and the
            // licence step is skipped.
            BurnHost.Start(BurnHost.NewEngine(PackageState.Present), LaunchAction.Install);
            Assert.IsTrue(SollenixBootstrap.Instance.OperationTracker.IsMinorUpgrade);
            var upgrade = BurnHost.CreateSteps(new Navigator()).Select(s => s.GetType().Name).ToArray();
            Assert.AreEqual(new[] { "InstallProgressViewModel", "InstallResultViewModel" }, upgrade);

            // A repair of a present package gets the uninstall steps and no result step.
            BurnHost.Start(BurnHost.NewEngine(PackageState.Present), LaunchAction.Repair);
            var repair = BurnHost.CreateSteps(new Navigator()).Select(s => s.GetType().Name).ToArray();
            Assert.AreEqual(new[] { "UninstallBeginViewModel", "UninstallProgressViewModel" }, repair);
        }

        /// <summary>
        /// 1602 passes through unchanged as an error, while 3010 gives Reboot and is the only
        /// status here that sets NeedRestart.
        /// </summary>
        [TestCase(unchecked((int)0x80070643), 1603, OperationResult.Error)]
        [TestCase(1602, 1602, OperationResult.Error)]
        [TestCase(3010, 3010, OperationResult.Reboot)]
        public void ApplyStatusGivesExitCodeAndResult(int status, int exitCode, OperationResult result)
        {
            var engine = BurnHost.NewEngine();
            BurnHost.Start(engine, LaunchAction.Install);
            engine.ApplyStatus = status;

            engine.Plan(LaunchAction.Install);

            var tracker = SollenixBootstrap.Instance.OperationTracker;
            Assert.AreEqual(exitCode, tracker.ExitCode);
            Assert.AreEqual(result, tracker.OperationResult);
            Assert.AreEqual(status == 3010, tracker.NeedRestart);
        }

        [Test]
        public void IgnorableExitCodesGiveAMessageOthersDoNot()
        {
            var engine = BurnHost.NewEngine();
            BurnHost.Start(engine, LaunchAction.Install);
            var tracker = SollenixBootstrap.Instance.OperationTracker;

            // 1618 yields a non-empty message and 1603 yields null, so only some exit codes have
            // one.
            tracker.ExitCode = 1618;
            Assert.IsNotEmpty(tracker.GetInstallationMessage);
            tracker.ExitCode = 1603;
            Assert.IsNull(tracker.GetInstallationMessage);
        }

        [Test]
        public void CancelDuringApplyStopsThePackageAndKeepsCancelled()
        {
            var engine = BurnHost.NewEngine();
            BurnHost.Start(engine, LaunchAction.Install);
            var tracker = SollenixBootstrap.Instance.OperationTracker;
            // The handler cancels when apply reports 50 percent; the tracker then keeps Cancelled
            // with exit code 1602, and the package is never installed.
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.ExecuteProgress += (s, e) =>
            {
                if (e.ProgressPercentage == 50) tracker.CancelInstallation();
            };

            engine.Plan(LaunchAction.Install);

            Assert.AreEqual(OperationResult.Cancelled, tracker.OperationResult);
            Assert.AreEqual(1602, tracker.ExitCode);
            Assert.AreEqual(PackageState.Absent, engine.Packages[0].State);
        }

        [Test]
        public void SameOrNewerBundleCountsAsAlreadyInstalled()
        {
            var engine = BurnHost.NewEngine();
            engine.RelatedBundle = new RelatedBundleInfo { ProductCode = "{B}", Version = new Version(2, 0), Operation = RelatedOperation.Downgrade };
            BurnHost.Start(engine, LaunchAction.Install);
            Assert.IsTrue(SollenixBootstrap.Instance.OperationTracker.AlreadyInstalled);
            Assert.IsTrue(SollenixBootstrap.Instance.OperationTracker.IsRelatedBundleDetected);

            engine = BurnHost.NewEngine();
            engine.RelatedBundle = new RelatedBundleInfo { ProductCode = "{B}", Version = new Version(1, 0), Operation = RelatedOperation.MajorUpgrade };
            BurnHost.Start(engine, LaunchAction.Install);
            Assert.IsFalse(SollenixBootstrap.Instance.OperationTracker.AlreadyInstalled);
        }
    }
}
