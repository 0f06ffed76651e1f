/*
 * Tracks a single Burn bootstrapper session by subscribing to the engine's detect, plan, apply and
 * execute events when constructed. It turns those events into the properties the UI reads:
 * AlreadyInstalled, IsMinorUpgrade, Progress, ExitCode, OperationResult and NeedRestart. A private
 * State moves through three stages: Present or NotPresent during detect, Applying at ApplyBegin
 * and Finishing at ApplyComplete. It becomes Cancelled instead when CancelInstallation runs during
 * apply, and while it is Cancelled the progress and execute-package handlers answer Result.Cancel.
 * PlanComplete starts the apply step, ApplyComplete raises OperationComplete, and DetectComplete
 * signals DetectWaitHandler for code that waits on detection.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Sollenix.Burn.Commons;
using Sollenix.Burn.Models;
using Sollenix.Burn.Properties;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Sollenix.Burn
{
    /// <summary>
    /// Follows one Burn run through detect, plan and apply, turning engine callbacks into State,
    /// OperationResult, ExitCode and NeedRestart. Subscribes to the engine in the constructor, so
    /// SollenixBootstrap.Instance.BurnUtils must exist before this is built.
    /// </summary>
    public sealed class OperationTracker
    {
        #region Fields

        /// <summary>
        /// Backing value for Progress; it only ever grows through OnExecutionProgressChanged,
        /// except that CancelInstallation writes 0 here directly, which raises no ProgressChanged.
        /// </summary>
        private int m_Progress;
        private const int ERROR_SUCCESS_REBOOT_INITIATED_CODE = 1641;
        private const int ERROR_SUCCESS_REBOOT_REQUIRED_CODE = 3010;
        /// <summary>
        /// Maps an ExitCode to user-facing text; GetInstallationMessage reads it to tell these
        /// codes apart from reportable errors.
        /// </summary>
        private readonly Dictionary<int, string> m_InstallationIgnorableErrors;
        private const string WIX_BUNDLE_ORIGINAL_SOURCE = "WixBundleOriginalSource";
        /// <summary>
        /// Manual-reset event set by OnDetectComplete; once set it stays signaled, so any number of
        /// waiters are released, including late ones.
        /// </summary>
        public readonly ManualResetEvent DetectWaitHandler;

        /// <summary>
        /// Set only after the reboot dialog has actually been shown, so later AskUserForReboot
        /// calls skip the dialog.
        /// </summary>
        private bool m_IsUserAlreadyAskedForReboot;
        /// <summary>
        /// Serializes AskUserForReboot so that two concurrent callers cannot both see the flag
        /// unset and show two dialogs.
        /// </summary>
        private readonly object m_SyncUIRoot = new object();

        #endregion

        #region Ctor

        public OperationTracker()
        {
            State = InstallState.Initializing;
            OperationResult = OperationResult.Success;
            DetectWaitHandler = new ManualResetEvent(false);
            // Reads SollenixBootstrap.Instance.BurnUtils at once, so that object must already
            // exist; State and OperationResult are set first so events arriving afterwards start
            // from Initializing and Success.
            SubscribeForBurnInternalEvents();

            m_InstallationIgnorableErrors = new Dictionary<int, string>
            {
                { 112, Resources.DiskIsFull },
                { 1602, Resources.UserCancelledRightsInstallation },
                { 1618, Resources.AnotherInstallationRun }
            };
        }

        #endregion

        #region Properties
        public bool IsRelatedBundleDetected { get; private set; }
        public int ExitCode { get; set; }

        public OperationResult OperationResult { get; set; }
        public Exception OperationError { get; set; }

        public bool NeedRestart { get; private set; }

        public bool AlreadyInstalled { get; private set; }

        public bool IsMinorUpgrade { get; private set; }

        public string UserEmail { get; set; }

        public bool AllowMarketingConsent { get; set; }

        public bool IsInstallation
        {
            get { return InstallationProperties.LaunchAction == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Install; }
        }

        public int Progress
        {
            get { return m_Progress; }
            private set
            {
                // Skipping equal values keeps ProgressChanged from firing for repeated
                // percentages.
                if (m_Progress == value)
                {
                    return;
                }

                m_Progress = value;
                // Subscribers run synchronously on whichever thread set the value, which for
                // engine progress is the engine callback thread.
                InvokeAction(ProgressChanged);
            }
        }

        private InstallState State { get; set; }

        #endregion

        #region Dialog Helpers

        /// <summary>
        /// Returns true only when the user picks Yes. It returns false on a second call after a
        /// dialog was shown, or when showing the dialog throws; in that case the flag stays unset,
        /// so a later call can ask again.
        /// </summary>
        public bool AskUserForReboot()
        {
            lock (m_SyncUIRoot)
            {
                try
                {
                    SollenixBootstrap.Instance.Logger.Message("Ask user for reboot.");

                    // this additional check need for situation, when applying of restart isn't happen for current process, like ApplyNone
                    // it needed since in this situation (ApplyNone) burn need user action about restart on any OnError or something 
                    // without this check user will see twice dialog box.

                    if(m_IsUserAlreadyAskedForReboot)
                    {
                        SollenixBootstrap.Instance.Logger.Message("User has been already asked for reboot.");
                        // No dialog here; false tells the caller not to reboot even if the user
                        // said Yes earlier.
                        return false;
                    }


                    var result = MessageBox.Show(
                        Resources.MessageBoxRestartRequiredText,
                        Resources.MessageBoxRestartRequiredCaption,
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Exclamation);

                    // Set after MessageBox returns, inside the lock, so the answer is recorded
                    // before another caller can enter.
                    m_IsUserAlreadyAskedForReboot = true;

                    var isRebootAllowed = result == MessageBoxResult.Yes;

                    SollenixBootstrap.Instance.Logger.Message("User {0} allow the reboot", isRebootAllowed ? string.Empty : "don't ");

                    return isRebootAllowed;
                }
                catch (Exception ex)
                {
                    SollenixBootstrap.Instance.Logger.Message("Error on ask user for reboot: {0}.", ex);
                    return false;
                }
            }
        }

        #endregion

        #region Events

        public event Action OperationComplete;

        public event Action ProgressChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Returns the stored text when ExitCode is one of the three codes listed in the
        /// constructor, and null otherwise; null therefore means the code is not in that list,
        /// which includes success (0).
        /// </summary>
        public string GetInstallationMessage
        {
            get
            {
                string ignorableErrorDescription;
                if (m_InstallationIgnorableErrors.TryGetValue(ExitCode, out ignorableErrorDescription))
                {
                    SollenixBootstrap.Instance.Logger.Message(
                        "Error with code {0} is user-caused, we won't report it'.",
                        ExitCode);

                    return ignorableErrorDescription;
                }

                return null;
            }
        }

        /// <summary>
        /// Behavior depends on State. In Finishing, apply is already done, so it only offers a
        /// reboot and closes. In Applying, it marks the state Cancelled so the engine handlers
        /// return Result.Cancel on their next callback. In any other state, the installer is closed
        /// at once.
        /// </summary>
        public void CancelInstallation()
        {
            OperationResult = OperationResult.Cancelled;

            if (State == InstallState.Finishing) // if user cancel installation source finished but bootstrapper not.
            {
                SollenixBootstrap.Instance.Logger.Message("Finish installation.");

                SollenixBootstrap.Instance.Logger.Message("Check for reboot.");

                // Both checks go through the shared SollenixBootstrap instance's tracker rather
                // than this object; the dialog appears only when a restart is needed.
                if (SollenixBootstrap.Instance.OperationTracker.NeedRestart &&
                    SollenixBootstrap.Instance.OperationTracker.AskUserForReboot())
                {
                    SollenixBootstrap.Instance.Logger.Message("Reboot.");

                    WindowsTools.Reboot();
                }
                else
                {
                    SollenixBootstrap.Instance.Logger.Message("Reboot not needed.");
                }

                SollenixBootstrap.Instance.CloseInstaller();
                
            }
            else
            {
                SollenixBootstrap.Instance.Logger.Message("Begin cancel install.");

                if (State == InstallState.Applying)
                {
                    // The actual stop happens later, in OnProgress, OnExecutePackageBegin and
                    // OnExecutePackageComplete, which all test for Cancelled.
                    State = InstallState.Cancelled;
                    m_Progress = 0;
                }
                else
                {
                    // we can destroy bootstrapper if we still don't catch PlanComplete event.
                    // in this case PlanComplete determine what it should hide all wpf windows and exit from current dispatcher thread
                    SollenixBootstrap.Instance.CloseInstaller();
                }
            }
        }

        #endregion

        #region Burn Internal Events

        /// <summary>
        /// Every handler is attached to the same BootstrapperApplication, and none are detached, so
        /// this tracker stays reachable for as long as that object lives.
        /// </summary>
        private void SubscribeForBurnInternalEvents()

        {

            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.DetectBegin += OnDetectBegin;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.DetectComplete += OnDetectComplete;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.DetectUpdateBegin += OnDetectUpdateBegin;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.DetectPriorBundle += OnDetectPriorBundle;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.DetectRelatedBundle += OnDetectRelatedBundle;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.DetectPackageComplete += OnDetectPackageComplete;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.DetectMsiFeature += OnDetectMsiFeature;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.DetectRelatedMsiPackage += OnDetectRelatedMsiPackage;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.DetectTargetMsiPackage += OnDetectTargetMsiPackage;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.PlanRelatedBundle += OnPlanRelatedBundle;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.PlanComplete += OnPlanComplete;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.ApplyComplete += OnApplyComplete;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.Progress += OnProgress;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.Error += OnError;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.RestartRequired += OnRestartRequired;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.ApplyBegin += OnApplyBegin;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.ExecutePackageBegin += OnExecutePackageBegin;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.ExecutePackageComplete += OnExecutePackageComplete;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.ExecuteProgress += OnExecutionProgressChanged;
            SollenixBootstrap.Instance.BurnUtils.BootstrapperApplication.ResolveSource += OnResolveSource;        
        }

        /// <summary>
        /// AlreadyInstalled becomes true when the related bundle has the same version as this
        /// bundle's WixBundleVersion, or when the engine reports the relation as a downgrade;
        /// otherwise the flag is left unchanged.
        /// </summary>
        private void OnDetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            IsRelatedBundleDetected = true;

            SollenixBootstrap.Instance.Logger.Message(
                "Detect related bundle: productCode {0}, relationType: {1}, version: {2}, perMachine: {3}, operation:{4}, result:{5}",
                e.ProductCode,
                e.RelationType,
                e.Version,
                e.PerMachine,
                e.Operation,
                e.Result);

            var currentVersion = SollenixBootstrap.Instance.Engine.VersionVariables["WixBundleVersion"];

            SollenixBootstrap.Instance.Logger.Message("Check is current bundle, with version {0} already installed.",
                currentVersion);

            // Compares the related bundle's version with the value read from the engine's version
            // variables, using the Version type's own equality.
            if (e.Version == currentVersion)
            {
                SollenixBootstrap.Instance.Logger.Message("Bundle already installed more recent version.");
                AlreadyInstalled = true;
            }

            if (e.Operation == RelatedOperation.Downgrade)
            {
                SollenixBootstrap.Instance.Logger.Message("There are already installed more fresh version, ");
                AlreadyInstalled = true;
            }

            SollenixBootstrap.Instance.Logger.Message("Current bundle not installed.");
        }

        private void OnDetectPriorBundle(object sender, DetectPriorBundleEventArgs e)
        {
            SollenixBootstrap.Instance.Logger.Message("Detect prior bundle: bundleId {0}, result:{1}",
                e.BundleId,
                e.Result);
        }

        private void OnDetectUpdateBegin(object sender, DetectUpdateBeginEventArgs e)
        {
            SollenixBootstrap.Instance.Logger.Message("Detect upgrade begin: location {0}, result:{1}",
                e.UpdateLocation,
                e.Result);
        }

        private void OnDetectComplete(object sender, DetectCompleteEventArgs e)
        {
            // Signaled before logging, so waiting threads can resume as soon as detection reports
            // completion, whatever e.Status is.
            DetectWaitHandler.Set();

            SollenixBootstrap.Instance.Logger.Message("Detect complete: {0}", e.Status);
        }

        private void OnDetectBegin(object sender, DetectBeginEventArgs e)
        {
            SollenixBootstrap.Instance.Logger.Message("Detect begin: {0}, {1}", e.Installed, e.PackageCount);
            
            // Only a true Installed flag changes state; false leaves AlreadyInstalled as earlier
            // handlers set it.
            if (!e.Installed) return;

            SollenixBootstrap.Instance.Logger.Message("Bundle already installed");
            AlreadyInstalled = true;
        }

        private void OnDetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
        {
            SollenixBootstrap.Instance.Logger.Message(
                "Detect package complete: status:{0}, state:{1}, packageId: {2}.",
                e.Status,
                e.State,
                e.PackageId);

            // Only the package with the exact, case-sensitive id Main drives State; all other
            // packages are just logged.
            if (!e.PackageId.Equals("Main", StringComparison.Ordinal)) return;
            
            // Any PackageState other than Present counts as NotPresent; Present also marks the run
            // as a minor upgrade.
            State = e.State == PackageState.Present ? InstallState.Present : InstallState.NotPresent;

            if (State == InstallState.Present)
            {
                IsMinorUpgrade = true;
            }
        }

        /// <summary>
        /// Continues the pipeline: unless already Cancelled, it asks BurnUtils to start apply,
        /// which leads to OnApplyBegin.
        /// </summary>
        private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            SollenixBootstrap.Instance.Logger.Message("Plan complete, status {0}.", e.Status);
            
            if (State == InstallState.Cancelled)
            {
                // InvokeShutdown acts on the dispatcher of the thread raising this event, stopping
                // its message loop before the result is recorded.
                Dispatcher.CurrentDispatcher.InvokeShutdown();
                OperationResult = OperationResult.Cancelled;
            }
            else
            {
                SollenixBootstrap.Instance.BurnUtils.ApplyAction();
            }
        }

        private void OnApplyBegin(object sender, ApplyBeginEventArgs e)
        {
            SollenixBootstrap.Instance.Logger.Message("Apply begin, result: {0}", e.Result);
            State = InstallState.Applying;
        }

        private void OnExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e)
        {
            SollenixBootstrap.Instance.Logger.Message("Execute package {0} begin, result: {1}", e.PackageId, e.Result);

            if (State != InstallState.Cancelled)
            {
                return;
            }

            // Setting Result.Cancel on the event args is how the handler tells the engine to stop
            // this package.
            e.Result = Result.Cancel;
            OperationResult = OperationResult.Cancelled;
        }

        private void OnExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
        {
            SollenixBootstrap.Instance.Logger.Message("Execute package {0} complete, result: {1}", e.PackageId, e.Result);

            if (State != InstallState.Cancelled)
            {
                return;
            }

            e.Result = Result.Cancel;
            OperationResult = OperationResult.Cancelled;
        }

        private void OnApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            SollenixBootstrap.Instance.Logger.Message(
                "Apply complete result: {0}, restart: {1}, status: {2}",
                e.Result,
                e.Restart,
                e.Status);

            // Negative statuses are passed through WindowsTools.ConvertErrorCodeToShort before
            // being stored; zero and positive statuses are stored as they are.
            ExitCode = e.Status < 0 ? WindowsTools.ConvertErrorCodeToShort(e.Status) : e.Status;
            var errorMessage = WindowsTools.GetSystemMessage(e.Status);

            SollenixBootstrap.Instance.Logger.Message("Error message from code: {0}.", errorMessage);

            State = InstallState.Finishing;
            // Starts from the engine's restart flag; the two success-with-reboot statuses then
            // force it to true even if the engine did not report RestartRequired.
            NeedRestart = e.Restart == ApplyRestart.RestartRequired;

            if (e.Status == ERROR_SUCCESS_REBOOT_INITIATED_CODE ||
                e.Status == ERROR_SUCCESS_REBOOT_REQUIRED_CODE)
            {
                NeedRestart = true;
            }

            // NeedRestart is settled before this check, so a status of 3010
            // (ERROR_SUCCESS_REBOOT_REQUIRED_CODE) is not treated as an error; a status of 5 with
            // no restart and no cancel becomes Error with the system message.
            if (e.Status != 0 && OperationResult != OperationResult.Cancelled && !NeedRestart)
            {
                OperationResult = OperationResult.Error;
                OperationError = new InvalidOperationException(errorMessage);
            }

            SollenixBootstrap.Instance.Logger.Message("NeedRestart set to: {0}.",
                NeedRestart);

            // A needed restart overrides any earlier result, Cancelled and Error included; for
            // example, a cancel followed by a status of 1641 ends as Reboot.
            OperationResult = NeedRestart ? OperationResult.Reboot : OperationResult;

            // Raised last, so subscribers see the final ExitCode, NeedRestart and OperationResult.
            InvokeAction(OperationComplete);
        }

        /// <summary>
        /// Does nothing unless the state is Cancelled; then every overall progress callback answers
        /// Cancel.
        /// </summary>
        private void OnProgress(object sender, ProgressEventArgs progressEventArgs)
        {
            if (State != InstallState.Cancelled)
            {
                return;
            }

            progressEventArgs.Result = Result.Cancel;
            OperationResult = OperationResult.Cancelled;
        }

        private void OnError(object sender, ErrorEventArgs e)
        {
            SollenixBootstrap.Instance.Logger.Message("Error code: {0}, data: {1}, message: {2}, type: {3}, hint: {4}",
                e.ErrorCode,
                e.Data,
                e.ErrorMessage,
                e.ErrorType,
                e.UIHint);

            // Any engine error overwrites the result and error, but OnApplyComplete can still
            // replace the result with Reboot later.
            OperationResult = OperationResult.Error;
            OperationError = new InvalidOperationException(e.ErrorMessage);
        }

        private void OnRestartRequired(object sender, RestartRequiredEventArgs e)
        {
            SollenixBootstrap.Instance.Logger.Message("restart required: " + e.Restart);
            // Takes the engine's flag as given, even when it is false, while still setting
            // OperationResult to Reboot.
            NeedRestart = e.Restart;
            OperationResult = OperationResult.Reboot;
        }

        private void OnDetectMsiFeature(object sender, DetectMsiFeatureEventArgs e)
        {
            SollenixBootstrap.Instance.Logger.Message("Detect msi future: featureID:{0}, packageID:{1}, state:{2}.",
                e.FeatureId,
                e.PackageId,
                e.State);
        }

        private void OnDetectTargetMsiPackage(object sender, DetectTargetMsiPackageEventArgs e)
        {
            SollenixBootstrap.Instance.Logger.Message("Detect target msi: pId:{0}, productCode:{1}, e.state:{2}",
                e.PackageId,
                e.ProductCode,
                e.State);
        }

        private void OnDetectRelatedMsiPackage(object sender, DetectRelatedMsiPackageEventArgs e)
        {
            // Only MinorUpdate relations set the flag; any other operation leaves it as
            // OnDetectPackageComplete set it.
            if (e.Operation == RelatedOperation.MinorUpdate)
            {
                IsMinorUpgrade = true;
            }

            SollenixBootstrap.Instance.Logger.Message(
                "Detect related msi package: packageID:{0}, operation:{1}, productCode:{2}, version:{3}",
                e.PackageId,
                e.Operation,
                e.ProductCode,
                e.Version);
        }

        private void OnPlanRelatedBundle(object sender, PlanRelatedBundleEventArgs e)
        {
            SollenixBootstrap.Instance.Logger.Message("OnPlanRelatedBundle bundleId: {0}, state {1}",
                e.BundleId,
                e.State);
        }

        private void OnResolveSource(object sender, ResolveSourceEventArgs e)
        {
            SollenixBootstrap.Instance.Logger.Message("Try to resolve source.");

            // The bundle's original source location is used as the local source for whatever
            // package or payload the engine could not find.
            var localSource = SollenixBootstrap.Instance.Engine.StringVariables[WIX_BUNDLE_ORIGINAL_SOURCE];

            SollenixBootstrap.Instance.Engine.SetLocalSource(e.PackageOrContainerId, e.PayloadId, localSource);

            // Retry makes the engine try the source again after the handler returns.
            e.Result = Result.Retry;

            // Starts a new detect pass, so the detect handlers and DetectWaitHandler run again.
            SollenixBootstrap.Instance.Engine.Detect();
        }

        /// <summary>
        /// Keeps Progress monotonic and within 0 to 100. A value over 100 is reduced by 100, so 150
        /// becomes 50; a value lower than the current one is dropped, so 50 after 80 leaves
        /// Progress at 80.
        /// </summary>
        private void OnExecutionProgressChanged(object sender, ExecuteProgressEventArgs args)
        {
            var progress = args.OverallPercentage;

            if (progress > 100)
            {
                progress -= 100;
            }

            if (m_Progress < progress)
            {
                Progress = progress;
            }
        }

        /// <summary>
        /// Events with no subscribers are null, so the null check keeps an unsubscribed
        /// ProgressChanged or OperationComplete from throwing.
        /// </summary>
        private void InvokeAction(Action handler)
        {
            if (handler == null)
                return;

            handler();
        }

        #endregion
    }
}
