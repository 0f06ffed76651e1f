/*
 * Tracks one Burn bootstrapper run by subscribing, in its constructor, to the engine's detect,
 * plan, apply and execute events and folding them into shared state: install state, upgrade and
 * already-installed flags, restart need, exit code, operation result and progress.
 * BootstrapperApplicationBase.Instance must already expose BurnUtils and Engine when a tracker is
 * built, because the constructor and handlers reach Burn through it. The private State moves from
 * Initializing to Present or NotPresent during detect, to Applying at apply begin and to Finishing
 * at apply complete, or to Cancelled when CancelInstallation runs during apply. Subclasses supply
 * the reboot prompt and the table of ignorable exit codes, and listeners follow the run through
 * OperationComplete and ProgressChanged.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Installer.Enum;
using SolleNix.Utils.Installer.Models;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

#endregion

namespace SolleNix.Utils.Installer.Bootstrap
{
  public abstract class OperationTrackerBase : IOperationTrackerBase
  {
    #region Constants

    /// <summary>
    /// Package id matched in OnDetectPackageComplete; the detection state of this package alone
    /// decides State and can set IsMinorUpgrade.
    /// </summary>
    private const string SOLLENIX_PACKAGE = "Main";

    private const string WIX_BUNDLE_VERSION = "WixBundleVersion";

    /// <summary>
    /// OnApplyComplete treats this status and the one below as a restart need rather than a
    /// failure.
    /// </summary>
    private const int ERROR_SUCCESS_REBOOT_INITIATED_CODE = 1641;

    private const int ERROR_SUCCESS_REBOOT_REQUIRED_CODE = 3010;

    private const string WIX_BUNDLE_ORIGINAL_SOURCE = "WixBundleOriginalSource";

    #endregion

    #region Fields
    
    /// <summary>
    /// Backing field for Progress; CancelInstallation writes it directly, so resetting to 0 raises
    /// no ProgressChanged.
    /// </summary>
    private int m_Progress;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Result starts as Success and is only downgraded by later events; the wait handle starts
    /// unsignaled, so anyone waiting on it blocks until OnDetectComplete sets it.
    /// </summary>
    public OperationTrackerBase()
    {
      State = InstallState.Initializing;
      OperationResult = OperationResult.Success;
      DetectWaitHandler = new ManualResetEvent( false );
      SubscribeForBurnInternalEvents();
    }

    #endregion

    #region Public Methods and Operators

    public abstract bool AskUserForReboot();

    /// <summary>
    /// OperationResult becomes Cancelled first in every branch. After apply has completed
    /// (Finishing) this acts as the finish step: optional reboot, then close. During Applying it
    /// only marks State Cancelled so the next progress or execute callback answers Burn with
    /// Cancel. In any other state the installer closes at once.
    /// </summary>
    public void CancelInstallation()
    {
      OperationResult = OperationResult.Cancelled;

      if ( State == InstallState.Finishing )
      {
        Logger.Info( "Finish installation." );
        Logger.Info("Check for reboot.");
        // AskUserForReboot is reached only when NeedRestart is already true, so the prompt is
        // never shown without a pending restart.
        if ( NeedRestart && AskUserForReboot() )
        {
          Logger.Info("Reboot.");
          WindowsTools.Reboot();
        }
        else
        {
          Logger.Info("Reboot not needed.");
        }
        BootstrapperApplicationBase.Instance.CloseInstaller();
      }
      else
      {
        Logger.Info( "Begin cancel install." );
        if ( State == InstallState.Applying )
        {
          State = InstallState.Cancelled;
          m_Progress = 0;
        }
        else
        {
          BootstrapperApplicationBase.Instance.CloseInstaller();
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// All handlers attach to the single Burn application object; Burn raises detect events first,
    /// then plan, then apply and execute, which the State transitions below rely on.
    /// </summary>
    private void SubscribeForBurnInternalEvents()
    {
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.DetectBegin += OnDetectBegin;
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.DetectComplete += OnDetectComplete;
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.DetectUpdateBegin += OnDetectUpdateBegin;
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.DetectPriorBundle += OnDetectPriorBundle;
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.DetectRelatedBundle +=
        OnDetectRelatedBundle;
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.DetectPackageComplete +=
        OnDetectPackageComplete;
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.DetectMsiFeature += OnDetectMsiFeature;
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.DetectRelatedMsiPackage +=
        OnDetectRelatedMsiPackage;
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.DetectTargetMsiPackage +=
        OnDetectTargetMsiPackage;

      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.PlanRelatedBundle +=
        OnPlanRelatedBundle;

      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.PlanComplete += OnPlanComplete;
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.ApplyComplete += OnApplyComplete;
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.Progress += OnProgress;
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.Error += OnError;
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.RestartRequired += OnRestartRequired;
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.ApplyBegin += OnApplyBegin;
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.ExecutePackageBegin +=
        OnExecutePackageBegin;
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.ExecutePackageComplete +=
        OnExecutePackageComplete;
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.ExecuteProgress +=
        OnExecutionProgressChanged;
      BootstrapperApplicationBase.Instance.BurnUtils.BootstrapperApplication.ResolveSource += OnResolveSource;
    }

    #region Event handles

    private void OnDetectRelatedBundle( object sender, DetectRelatedBundleEventArgs e )
    {
      IsRelatedBundleDetected = true;
      RelatedBundleVersion = e.Version.ToString();

      Logger.Info( "Detect related bundle: productCode {0}, relationType: {1}, version: {2}, perMachine: {3}, " +
                   "operation:{4}, result:{5}", e.ProductCode, e.RelationType, e.Version, e.PerMachine, e.Operation,
                   e.Result );

      var currentBundleVersion = BootstrapperApplicationBase.Instance.Engine.VersionVariables[WIX_BUNDLE_VERSION];

      Logger.Info( "Check is current bundle, with version {0} already installed.", currentBundleVersion );

      if ( e.Version == currentBundleVersion )
      {
        Logger.Info( "Bundle already installed more recent version." );
        AlreadyInstalled = true;
      }

      if ( e.Operation == RelatedOperation.Downgrade )
      {
        Logger.Info( "There are already installed more fresh version, " );
        AlreadyInstalled = true;
      }

      Logger.Info( "Current bundle not installed." );
    }

    private void OnDetectPriorBundle( object sender, DetectPriorBundleEventArgs e )
    {
      Logger.Info( "Detect prior bundle: bundleId {0}, result:{1}", e.BundleId, e.Result );
    }

    private void OnDetectUpdateBegin( object sender, DetectUpdateBeginEventArgs e )
    {
      Logger.Info( "Detect upgrade begin: location {0}, result:{1}", e.UpdateLocation, e.Result );
    }

    /// <summary>
    /// Signaled before logging so any thread waiting for detection is released whatever e.Status
    /// reports.
    /// </summary>
    private void OnDetectComplete( object sender, DetectCompleteEventArgs e )
    {
      DetectWaitHandler.Set();
      Logger.Info( "Detect complete: {0}", e.Status );
    }

    /// <summary>
    /// e.Installed means this bundle itself is already registered on the machine.
    /// </summary>
    private void OnDetectBegin( object sender, DetectBeginEventArgs e )
    {
      Logger.Info( "Detect begin: {0}, {1}", e.Installed, e.PackageCount );

      if ( e.Installed )
      {
        Logger.Info( "Bundle already installed" );
        AlreadyInstalled = true;
      }
    }

    /// <summary>
    /// Packages other than Main are ignored; for Main, Present sets State Present and
    /// IsMinorUpgrade, any other package state gives NotPresent.
    /// </summary>
    private void OnDetectPackageComplete( object sender, DetectPackageCompleteEventArgs e )
    {
      Logger.Info( "Detect package complete: status:{0}, state:{1}, packageId: {2}.", e.Status, e.State, e.PackageId );

      if ( e.PackageId != SOLLENIX_PACKAGE )
      {
        return;
      }

      State = e.State == PackageState.Present ? InstallState.Present : InstallState.NotPresent;

      if ( State == InstallState.Present )
      {
        IsMinorUpgrade = true;
      }
    }

    /// <summary>
    /// Apply is started only from here; if the user cancelled before planning finished, the current
    /// thread's dispatcher is shut down and the result stays Cancelled instead.
    /// </summary>
    private void OnPlanComplete( object sender, PlanCompleteEventArgs e )
    {
      Logger.Info("Plan complete, status {0}.", e.Status);

      if ( State == InstallState.Cancelled )
      {
        System.Windows.Threading.Dispatcher.CurrentDispatcher.InvokeShutdown();
        OperationResult = OperationResult.Cancelled;
      }
      else
      {
        BootstrapperApplicationBase.Instance.BurnUtils.ApplyAction();
      }
    }

    private void OnApplyBegin( object sender, ApplyBeginEventArgs e )
    {
      Logger.Info( "Apply begin, result: {0}", e.Result );
      State = InstallState.Applying;
    }

    /// <summary>
    /// Returning Result.Cancel makes Burn stop; this happens only after CancelInstallation set
    /// State to Cancelled.
    /// </summary>
    private void OnExecutePackageBegin( object sender, ExecutePackageBeginEventArgs e )
    {
      Logger.Info( "Execute package {0} begin, result: {1}", e.PackageId, e.Result );

      if ( State != InstallState.Cancelled )
      {
        return;
      }

      e.Result = Result.Cancel;
      OperationResult = OperationResult.Cancelled;
    }

    private void OnExecutePackageComplete( object sender, ExecutePackageCompleteEventArgs e )
    {
      Logger.Info( "Execute package {0} complete, result: {1}", e.PackageId, e.Result );

      if ( State != InstallState.Cancelled )
      {
        return;
      }

      e.Result = Result.Cancel;
      OperationResult = OperationResult.Cancelled;
    }

    private void OnApplyComplete( object sender, ApplyCompleteEventArgs e )
    {
      Logger.Info( "Apply complete result: {0}, restart: {1}, status: {2}", e.Result, e.Restart, e.Status );

      // Negative statuses go through ConvertErrorCodeToShort; zero and positive codes such as 3010
      // are kept as they are.
      ExitCode = e.Status < 0 ? WindowsTools.ConvertErrorCodeToShort( e.Status ) : e.Status;

      string message = WindowsTools.GetSystemMessage( e.Status );
      Logger.Info("Error message from code: {0}.", message);

      // From this point CancelInstallation behaves as a finish and close rather than a cancel.
      State = InstallState.Finishing;

      // Starts from Burn's restart flag; the check below can still force it true by status code.
      NeedRestart = e.Restart == ApplyRestart.RestartRequired;

      if ( e.Status == ERROR_SUCCESS_REBOOT_INITIATED_CODE || e.Status == ERROR_SUCCESS_REBOOT_REQUIRED_CODE )
      {
        NeedRestart = true;
      }

      // Trace for status 3010 with no restart flag: NeedRestart becomes true, this error branch is
      // skipped and the result ends as Reboot. A nonzero status after a cancel also stays
      // Cancelled here.
      if (e.Status != 0 && OperationResult != OperationResult.Cancelled && !NeedRestart)
      {
        OperationResult = OperationResult.Error;
        OperationError = new InvalidOperationException(message);
      }

      // A failed uninstall that needs a restart is flagged so the uninstall is known to be pending
      // for the next reboot.
      if ( !IsInstallation && e.Status < 0 && NeedRestart )
      {
        IsUninstallNeededAfterNextReboot = true;
      }

      Logger.Info( "NeedRestart set to: {0}.", NeedRestart );
      // A pending restart overrides any earlier result, including Error and Cancelled.
      OperationResult = NeedRestart ? OperationResult.Reboot : OperationResult;

      // Raised after every field above is final, so listeners read a consistent outcome.
      InvokeAction( OperationComplete );
    }

    /// <summary>
    /// Used only to cancel: once State is Cancelled each progress callback returns Cancel to Burn.
    /// </summary>
    private void OnProgress( object sender, ProgressEventArgs progressEventArgs )
    {
      if ( State != InstallState.Cancelled )
      {
        return;
      }
      progressEventArgs.Result = Result.Cancel;
      OperationResult = OperationResult.Cancelled;
    }

    /// <summary>
    /// Any Burn error marks the run as failed with Burn's message; OnApplyComplete can still turn
    /// the result into Reboot.
    /// </summary>
    private void OnError( object sender, ErrorEventArgs e )
    {
      Logger.Info( "Error code: {0}, data: {1}, message: {2}, type: {3}, hint: {4}", e.ErrorCode, e.Data, e.ErrorMessage,
                   e.ErrorType, e.UIHint );

      OperationResult = OperationResult.Error;
      OperationError = new InvalidOperationException( e.ErrorMessage );
    }

    /// <summary>
    /// NeedRestart follows e.Restart, while OperationResult is set to Reboot in either case.
    /// </summary>
    private void OnRestartRequired( object sender, RestartRequiredEventArgs e )
    {
      Logger.Info( "restart required: {0}", e.Restart );

      NeedRestart = e.Restart;
      OperationResult = OperationResult.Reboot;
    }

    private void OnDetectMsiFeature( object sender, DetectMsiFeatureEventArgs e )
    {
      Logger.Info( "Detect msi future: featureID:{0}, packageID:{1}, state:{2}.", e.FeatureId, e.PackageId, e.State );
    }

    private void OnDetectTargetMsiPackage( object sender, DetectTargetMsiPackageEventArgs e )
    {
      Logger.Info( "Detect target msi: pId:{0}, productCode:{1}, e.state:{2}", e.PackageId, e.ProductCode, e.State );
    }

    /// <summary>
    /// These flags and the one set in OnDetectPackageComplete only ever turn true; nothing shown
    /// clears them.
    /// </summary>
    private void OnDetectRelatedMsiPackage( object sender, DetectRelatedMsiPackageEventArgs e )
    {
      if ( e.Operation == RelatedOperation.MinorUpdate )
      {
        IsMinorUpgrade = true;
      }

      if ( e.Operation == RelatedOperation.MajorUpgrade )
      {
        IsMajorUpgrade = true;
      }

      Logger.Info( "Detect related msi package: packageID:{0}, operation:{1}, productCode:{2}, version:{3}",
                   e.PackageId, e.Operation, e.ProductCode, e.Version );
    }

    private void OnPlanRelatedBundle( object sender, PlanRelatedBundleEventArgs e )
    {
      Logger.Info( "OnPlanRelatedBundle bundleId: {0}, state {1}", e.BundleId, e.State );
    }

    /// <summary>
    /// Points Burn at the bundle's original source path for the missing payload, asks for a retry
    /// and starts detection again.
    /// </summary>
    private void OnResolveSource( object sender, ResolveSourceEventArgs e )
    {
      Logger.Info("Try to resolve source.");
      var bundleOriginalSource = BootstrapperApplicationBase.Instance.Engine.StringVariables[WIX_BUNDLE_ORIGINAL_SOURCE];
      BootstrapperApplicationBase.Instance.Engine.SetLocalSource(e.PackageOrContainerId, e.PayloadId, bundleOriginalSource);
      e.Result = Result.Retry;
      BootstrapperApplicationBase.Instance.Engine.Detect();
    }

    /// <summary>
    /// Keeps Progress in 0 to 100 and rising: 130 becomes 30, and with m_Progress at 40 a new value
    /// of 30 is ignored. After a cancel resets m_Progress to 0, values can rise again.
    /// </summary>
    private void OnExecutionProgressChanged( object sender, ExecuteProgressEventArgs args )
    {
      var progress = args.OverallPercentage;

      /*
       * Restart count shouldn't be used, it will give value like (100 + value) where value (0, 100), this way local assignment was used.
       */
      if ( progress > 100 )
      {
        progress -= 100;
      }

      if ( m_Progress < progress )
      {
        Progress = progress;
      }
    }

    #endregion

    #endregion
    
    #region Public Properties
    
    public bool IsUninstallNeededAfterNextReboot { get; private set; }

    public abstract Dictionary<int, string> InstallationIgnorableErrors { get; }

    public ManualResetEvent DetectWaitHandler { get; private set; }

    public bool IsRelatedBundleDetected { get; private set; }

    public string RelatedBundleVersion { get; private set; }

    public int ExitCode { get; set; }

    public OperationResult OperationResult { get; set; }

    public Exception OperationError { get; set; }

    public bool NeedRestart { get; private set; }

    public bool AlreadyInstalled { get; private set; }

    public bool IsMinorUpgrade { get; private set; }

    public bool IsMajorUpgrade { get; private set; }

    public string UserEmail { get; set; }

    public bool AllowMarketingConsent { get; set; }

    /// <summary>
    /// Reads the shared launch action, so the answer matches whatever InstallationProperties
    /// currently holds.
    /// </summary>
    public bool IsInstallation
    {
      get { return InstallationProperties.LaunchAction == LaunchAction.Install;  }
    }

    /// <summary>
    ///   Install, uninstall progress, whole installation progress, value 0 - 100 %
    /// </summary>
    public int Progress
    {
      get { return m_Progress; }
      // ProgressChanged fires only on a real change, so repeated equal values raise nothing.
      private set
      {
        if ( m_Progress == value )
        {
          return;
        }
        m_Progress = value;
        InvokeAction( ProgressChanged );
      }
    }

    private InstallState State { get; set; }

    public event Action OperationComplete;

    public event Action ProgressChanged;

    #endregion

    #region Properties

    /// <summary>
    /// Looks up ExitCode in the subclass's ignorable table: a listed code returns its message and
    /// counts as user-caused, an unlisted code, including 0, returns null.
    /// </summary>
    public string GetInstallationMessage
    {
      get
      {
        string message;

        if ( !InstallationIgnorableErrors.TryGetValue( ExitCode, out message ) )
        {
          return null;
        }

        Logger.Info( "Error with code {0} is user-caused, we won't report it'.", ExitCode );
        return message;
      }
    }

    #endregion

    /// <summary>
    /// Skips the call when nothing is subscribed, which would otherwise throw on a null delegate.
    /// </summary>
    private void InvokeAction( Action handler )
    {
      if ( handler == null )
      {
        return;
      }

      handler.Invoke();
    }
  }
}
