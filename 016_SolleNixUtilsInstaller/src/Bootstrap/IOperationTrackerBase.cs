#region

using System;
using System.Collections.Generic;
using System.Threading;
using SolleNix.Utils.Installer.Enum;

#endregion

namespace SolleNix.Utils.Installer.Bootstrap
{
  /// <summary>
  /// Read side of one install or uninstall run. OperationTrackerBase fills these values from Burn
  /// engine callbacks.
  /// </summary>
  public interface IOperationTrackerBase
  {
    #region Public methods and operators

    /// <summary>
    /// Returns true if the user agrees to reboot now. The tracker asks only when NeedRestart is
    /// already true.
    /// </summary>
    bool AskUserForReboot();

    /// <summary>
    /// During apply this only marks the run cancelled. Outside apply it closes the installer.
    /// </summary>
    void CancelInstallation();

    #endregion

    #region Public events

    /// <summary>
    /// Raised after apply completes, once ExitCode, NeedRestart and OperationResult have their
    /// final values.
    /// </summary>
    event Action OperationComplete;

    event Action ProgressChanged;

    #endregion

    #region Public properties

    /// <summary>
    /// Supposed to be true when installation or uninstallation is finished:
    ///   - uninstallation => check previous uninstallations 
    ///   - installation (current) => check previous uninstallations
    /// </summary>
    bool IsUninstallNeededAfterNextReboot { get; }

    /// <summary>
    /// Exit codes listed here are treated as user-caused. Their message is shown instead of
    /// reporting the error.
    /// </summary>
    Dictionary<int, string> InstallationIgnorableErrors { get; }

    /// <summary>
    /// Signalled when detection completes. Wait on it before reading AlreadyInstalled or the
    /// upgrade flags.
    /// </summary>
    ManualResetEvent DetectWaitHandler { get; }

    /// <summary>
    /// Set to true if findRelatedBundle was detected.
    /// </summary>
    bool IsRelatedBundleDetected { get; }

    int ExitCode { get; set; }

    OperationResult OperationResult { get; set; }

    Exception OperationError { get; set; }

    /// <summary>
    /// Assumed to be true when system restart is needed.
    /// </summary>
    bool NeedRestart { get; }

    /// <summary>
    /// Bundle with related version is already installed or more fresh bundle is installed
    /// </summary>
    bool AlreadyInstalled { get; }

    /// <summary>
    /// Used for upgrade.
    /// </summary>
    bool IsMinorUpgrade { get; }

    /// <summary>
    /// Used for upgrade.
    /// </summary>
    bool IsMajorUpgrade { get; }

    string UserEmail { get; set; }

    bool AllowMarketingConsent { get; set; }

    /// <summary>
    /// Should be true for install launch action
    /// </summary>
    bool IsInstallation { get; }

    /// <summary>
    /// Overall bundle progress
    /// </summary>
    int Progress { get; }


    /// <summary>
    /// In case of errors, message will be requested, channel/installer specific message will be handled via interface
    /// </summary>
    string GetInstallationMessage { get;  }

    #endregion
  }
}
