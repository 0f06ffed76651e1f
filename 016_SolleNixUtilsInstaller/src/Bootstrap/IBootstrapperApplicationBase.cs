#region

using SolleNix.Utils.Installer.Configuration;
using SolleNix.Utils.Installer.Utils;

#endregion

namespace SolleNix.Utils.Installer.Bootstrap
{
  /// <summary>
  /// Contract for a product's bootstrapper application. OperationTrackerBase reaches the running
  /// instance through BootstrapperApplicationBase.Instance. Its constructor subscribes to Burn
  /// events through Instance.BurnUtils.BootstrapperApplication, so BurnUtils must be ready before
  /// any tracker is built. It calls CloseInstaller when a cancel comes outside the apply phase, or
  /// after apply has finished.
  /// </summary>
  public interface IBootstrapperApplicationBase
  {
    #region Public methods

    void ShutdownCallback();

    /// <summary>
    ///   Show installation main window on the screen.
    /// </summary>
    void ShowMainWindow();

    /// <summary>
    ///   Initialize view, for each installer a custom view should be implemented.
    /// </summary>
    void InitializeView();

    /// <summary>
    ///   Last chance to handle unhandled exceptions.
    /// </summary>
    /// <param name="sender">Stacktrace</param>
    /// <param name="ex">Event arguments</param>
    void OnUnhandledException( object sender, System.UnhandledExceptionEventArgs ex );

    /// <summary>
    ///   Releases BURN mutex if it really exits.
    /// </summary>
    void ReleaseBurnUIMutex();

    /// <summary>
    ///   Closes bootstrapper application and All it's UI.
    /// </summary>
    void CloseInstaller();

    /// <summary>
    ///   Set operation tracker, according to installation type.
    /// </summary>
    void SetOperationTracker();

    /// <summary>
    ///   Used only for back compatibility.
    /// </summary>
    void ApplyWorkarounds();

    /// <summary>
    ///   Prepares and sets service client.
    /// </summary>
    void SetServiceClient();

    /// <summary>
    ///   Prepares and sets crash reporter and its callbacks.
    /// </summary>
    void SetCrashReporter();

    /// <summary>
    ///   Prepares and sets navigator.
    /// </summary>
    void SetNavigator();

    /// <summary>
    ///   The method realization should show message and supply installer with requested information to inform user that
    ///   update/installation not needed.
    /// </summary>
    void AlreadyInstalled();

    /// <summary>
    /// Base generic practice for our installers. Any realization should return true, 
    /// if we can start actual installation and false if we can't.
    /// </summary>
    bool CheckCustomConditions();

    /// <summary>
    /// Handles the case where CheckCustomConditions returned false.
    /// </summary>
    void OnCustomConditionsCheckFailed();

    #endregion

    #region Public properties

    /// <summary>
    /// Installation folder that was extracted from original burn bundle variables.
    /// </summary>
    string InstallLocation { get; }

    /// <summary>
    /// Number of SolleNix, for example 5 if AG5
    /// </summary>
    int AidNumber { get; }

    /// <summary>
    /// Contains our utils, needed to interact with burn internal API and extract bundle custom variables.
    /// </summary>
    BurnUtils BurnUtils { get; }

    InstallerConfigurationLoader InstallationConfigurationLoader { get; }

    /// <summary>
    /// Burn events related facade.
    /// </summary>
    OperationTrackerBase OperationTracker { get; set; }

    /// <summary>
    /// Log search pattern, usually something like "aid_number"Setup*.log.
    /// </summary>
    string LogsSearchPattern { get; }

    /// <summary>
    /// SolleNix Id, can be used as an email address to our user support. Important part of our UI.
    /// Can be "AG5", "AG3", "AA".
    /// </summary>
    string Aid { get; }

    /// <summary>
    /// Should be unique for installer, example "{EC9315A5-0090-4B79-9D39-EDE52B422D5F}".
    /// Burn bundle may detect if it is already running. In case you don't need, it may be empty. 
    /// </summary>
    string MutexInstallerId { get; }

    /// <summary>
    /// Contains path to installlation flag file, that exists through the lifetime of the installer.
    /// Used for installer/uninstaller upgrade.
    /// </summary>
    string InstallInProcessFlagFile { get; }

    /// <summary>
    /// This is an upgrade only propery that can be provided via setup.exe command line.
    /// This property holds a path to main SolleNix directory. This directory will be searched first when upgrade runs.
    /// Minor upgrade is supposed to happen in the current bundle instance, because we need that during upgrade previous
    /// bundle instance had already been run. If recursive upgrade happens new minor upgrade will be started for a resolved
    /// AppDirectory (we are looking for any SolleNix instance). This parameter helps detect plugins that were installed manually.
    /// </summary>
    string ProgramDataDirectory { get; }

    /// <summary>
    /// Used to find program in the registry and get installation folder.
    /// Example: "SOFTWARE/devnull";
    /// </summary>
    string RegistryHklmPath { get; }

    /// <summary>
    /// Used in conjunction with RegistryHklmPath
    /// </summary>
    string RegistryAidKey { get; }

    /// <summary>
    /// The operation tracker does not read this value. It recognises the main package only by its
    /// bundle package id "Main".
    /// </summary>
    string MsiProductCode { get; }

    /// <summary>
    /// Example "Sollenix", Main application msi package will be installed in this folder in case user didn't ask to change.
    /// Custom action will check installation folder (last version) and if it is custom (not equal to supposed), then 
    /// installer will be redirected to installer.
    /// </summary>
    string SoftwareDirectoryPath { get; }

    /// <summary>
    /// During uninstallation, app directory may be or may be not deleted if this flag is true or false.
    /// </summary>
    bool AppDirectoryDeleteFlag { get; }

    #endregion
  }
}
