/*
 * Abstract WiX Burn bootstrapper application that drives the whole installer run. Run sets
 * logging, crash reporting, startup flags, culture, Burn helpers, the operation tracker and
 * configuration, starts engine detection, enforces a single instance, then checks
 * already-installed and custom conditions before showing the view and blocking in Dispatcher.Run.
 * Derived classes supply product-specific paths, registry names and UI through abstract members,
 * and OperationTracker and BurnUtils must be set before the later steps read them. CloseInstaller
 * runs after the dispatcher exits: it quits the engine with the tracker's exit code, removes older
 * cached bundle versions on upgrades, and deletes flag, software, per-user AppData and ProgramData
 * folders depending on the launch action. OnShutdown releases the Burn UI mutex.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Threading;
using System.Windows.Threading;
using SolleNix.Utils.Application;
using Sollenix.Commons.App;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Logging.TraceListeners;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Common;
using SolleNix.Utils.Installer.Configuration;
using SolleNix.Utils.Installer.Models;
using SolleNix.Utils.Installer.Utils;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;

namespace SolleNix.Utils.Installer.Bootstrap
{
    public abstract class BootstrapperApplicationBase : BootstrapperApplication, IBootstrapperApplicationBase
    {
        private const string WIX_BUNDLE_VERSION = "WixBundleVersion";
        private const string WIX_BUNDLE_NAME = "WixBundleName";
        private const string INSTALL_PATH = "INSTALLPATH";
        private const string INSTALL_LOCATION_REG_NAME = "INSTALLLOCATION";
        private const int ENGINE_DETECT_TIMEOUT_MILLISECONDS = 2000;

        /// <summary>
        /// Both entries are HKLM-relative keys under which DeleteSubKeyTreeFromUninstall removes a
        /// stale bundle's uninstall entry: the native view and the 32-bit WOW6432Node view.
        /// </summary>
        private static readonly List<string> REGISTRY_UNINSTALL_FOLDERS = new List<string>
        {
            RegistryConstants.CURRENT_VERSION_RUN_KEY + @"\Uninstall",
            UNINSTALL_WOW64_REG_KEY,
        };

        private string m_InstallLocation;

        /// <summary>
        /// Old installer logs matching LogsSearchPattern are pruned from the temp folder at the
        /// start of Run.
        /// </summary>
        private readonly string LOG_DIRECTORY_PATH = Path.GetTempPath();

        private const string MSI_EXTENSION = ".msi";
        private const string EXE_EXTENSION = ".exe";

        /// <summary>
        /// Delete sub tree key value
        /// </summary>
        public const string UNINSTALL_WOW64_REG_KEY = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\";

        /// <summary>
        /// Delete folder in dir
        /// </summary>
        public const string PACKAGE_CACHE_FOLDER = "Package cache";

        /// <summary>
        /// Path to registry user profiles
        /// </summary>
        private const string USER_PROFILES_KEY = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList";

        /// <summary>
        /// Mutex for installer to prevent it from running in more than one instance.
        /// Note: Burn processes every boostrapper in separate AppDomain and run it's own Dispatcher, so all the common patterns don't work 
        /// </summary>
        public Mutex BurnUiMutex;

        /// <summary>
        /// Search pattern for log files
        /// </summary>
        public abstract string LogsSearchPattern { get; }

        /// <summary>
        /// Affiliate ID of the application
        /// </summary>
        public abstract string Aid { get; }

        /// <summary>
        /// Name of the mutex passed to BootstrapHelpers.CheckIsSingleInstance; Run skips that check
        /// when StartupFlags.Upgrade is set.
        /// </summary>
        public abstract string MutexInstallerId { get; }

        /// <summary>
        /// Install process check in progress
        /// </summary>
        public abstract string InstallInProcessFlagFile { get; }

        public abstract string ProgramDataDirectory { get; }

        /// <summary>
        /// Sollenix registry path in HKLM
        /// </summary>
        public abstract string RegistryHklmPath { get; }

        /// <summary>
        /// Sollenix registry AId key
        /// </summary>
        public abstract string RegistryAidKey { get; }

        /// <summary>
        /// Used by the default GetInstallLocation to look up the Uninstall registry key.
        /// </summary>
        public abstract string MsiProductCode { get; }

        /// <summary>
        /// Deleted for the current user and, by folder name, under every user's roaming AppData
        /// when DeleteSoftwareDirectory decides a cleanup is needed.
        /// </summary>
        public abstract string SoftwareDirectoryPath { get; }

        /// <summary>
        /// Need to delete program data directory
        /// </summary>
        public abstract bool AppDirectoryDeleteFlag { get; }

        /// <summary>
        /// Called when the application is already installed
        /// </summary>
        public abstract void AlreadyInstalled();

        /// <summary>
        /// Create navigator
        /// </summary>
        public abstract void SetNavigator();

        /// <summary>
        /// Set crash support data
        /// </summary>
        public abstract void SetCrashReporter();

        /// <summary>
        /// Create service client for accessing of native elements
        /// </summary>
        public abstract void SetServiceClient();

        /// <summary>
        /// Apply multiple workarounds for different versions of operation systems
        /// </summary>
        public abstract void ApplyWorkarounds();

        /// <summary>
        /// Create unique installation operation tracker
        /// </summary>
        public abstract void SetOperationTracker();

        /// <summary>
        /// Subscribed to AppDomain.CurrentDomain.UnhandledException in Run, right after the crash
        /// reporter is set up.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public abstract void OnUnhandledException(object sender, UnhandledExceptionEventArgs ex);

        public abstract void InitializeView();

        protected BootstrapperApplicationBase()
        {
        }

        /// <summary>
        /// Called when this instance of bootstrapper was already detected and need to force show
        /// </summary>
        public abstract void ShowMainWindow();

        /// <summary>
        /// Implements specific for current bootstrapper view model logic, which has to be done on shutdown
        /// </summary>
        public abstract void ShutdownCallback();

        /// <summary>
        /// Set as the first step of Run; the static cleanup helpers read Engine variables through
        /// it, so they only work after Run has started.
        /// </summary>
        public static BootstrapperApplicationBase Instance { get; private set; }

        /// <summary>
        /// Step order carries dependencies: the trace listener needs Engine, culture needs parsed
        /// StartupFlags, and BurnUtils must exist before the InstallLocation setter and
        /// SetAffiliateFromArgs use it. The tracker comes from SetOperationTracker and is needed by
        /// every exit path. Dispatcher.Run blocks until the dispatcher shuts down, and only then
        /// are the registry update and CloseInstaller run. The already-installed and
        /// custom-condition exits return without calling CloseInstaller.
        /// </summary>
        protected override void Run()
        {
            Instance = this;
            // Installed before the first Logger call below, so all later messages go to the Burn
            // log.
            Logger.SetCustomListener(new BurnTraceListener(this));
            FileUtils.RemoveOldFilesQuietly(LogsSearchPattern, LOG_DIRECTORY_PATH, 3);

            Logger.Info(@"Hello, I'm App bootstrapper, version {0}", Instance.Engine.VersionVariables[WIX_BUNDLE_VERSION]);

            Logger.Info(@"Set base properties.");
            Logger.Info(@"Create navigator.");
            this.SetNavigator();

            Logger.Info(@"Initialize the crash reporter.");
            this.SetCrashReporter();

            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

            // Stored before anything reads LaunchAction, including the cleanup steps in
            // CloseInstaller.
            InstallationProperties.LaunchAction = base.Command.Action;

            Logger.Info(@"Run. Bootstrapper = {0}", base.Command.Action);
            Logger.Info(@"Initialize startup flags.");
            var args = Environment.GetCommandLineArgs();
            var argsString = StringUtils.Join(" ", args);
            Logger.Info(@"Startup parameters: {0}.", argsString);
            StartupFlags.Initialize(args);

            this.SetCulture();

            Logger.Info(@"Initialize burn utils.");
            this.BurnUtils = new BurnUtils(this);
            
            Logger.Info(@"Create service client.");
            this.SetServiceClient();

            Logger.Info(@"Initialize operation tracker.");
            this.SetOperationTracker();

            Logger.Info(@"Initialize installation config.");
            this.InstallationConfigurationLoader = new InstallerConfigurationLoader();
            this.InstallationConfigurationLoader.LoadInstallerConfiguration();

            Logger.Info(@"Detect engine");
            // Detection runs asynchronously in the engine, and WaitDetectionQuiet later blocks for
            // its completion signal.
            base.Engine.Detect();
            this.PrintMetrics();

            // During an upgrade the mutex check is skipped, so the new instance runs even if one
            // already holds it.
            if (!StartupFlags.Upgrade && !BootstrapHelpers.CheckIsSingleInstance(this.MutexInstallerId, this.OnOtherInstanceDetect))
            {
                Logger.Info("Found an other instance running. Shutting down.");
                // This path depends on SetOperationTracker having run above, since CloseInstaller
                // reads OperationTracker for the exit code.
                this.CloseInstaller();
                return;
            }

            Logger.Info(@"Wait for detection complete.");
            this.WaitDetectionQuiet();

            Logger.Info(@"Is need show already installed message.");
            // Shown only for an install action; repair or uninstall of an installed product
            // continue.
            if (this.OperationTracker.AlreadyInstalled && this.OperationTracker.IsInstallation)
            {
                this.AlreadyInstalled();
                Logger.Info("Application already installed");
                return;
            }

            Logger.Info(@"Checking whether custom installation conditions are met.");
            if (!this.CheckCustomConditions())
            {
                this.OnCustomConditionsCheckFailed();
                Logger.Info("Installation does not meet custom conditions");
                return;
            }

            // Runs after detection and the checks, so the registry install location is read only
            // when the installer will actually show its view.
            this.SetDefaultProperties();
            this.SetAffiliateFromArgs(args);
            this.ApplyWorkarounds();

            this.InitializeView();
            Logger.Info(@"Run dispatcher");
            Dispatcher.Run();

            // Reached only after the dispatcher loop ends, i.e. after the UI has closed.
            this.UpgradeRegistry(this.Aid);

            Logger.Info("Quit with result: {0}", this.OperationTracker.ExitCode);
            this.CloseInstaller();
        }

        public OperationTrackerBase OperationTracker { get; set; }

        /// <summary>
        /// Loader of installer configuration
        /// </summary>
        public InstallerConfigurationLoader InstallationConfigurationLoader { get; private set; }

        /// <summary>
        /// Burn utils
        /// </summary>
        public BurnUtils BurnUtils { get; private set; }

        /// <summary>
        /// Derived from the Aid property, not from the AID argument parsed in SetAffiliateFromArgs.
        /// </summary>
        public int AidNumber { get; private set; }

        public string InstallLocation
        {
            get { return m_InstallLocation; }
            // Mirrors the value into the INSTALLPATH and INSTALLLOCATION Burn variables so both
            // names stay in sync; needs BurnUtils, so it must not be set before Run creates it.
            set
            {
                m_InstallLocation = value;
                BurnUtils.SetBurnStringVariable(INSTALL_PATH, value);
                BurnUtils.SetBurnStringVariable(INSTALL_LOCATION_REG_NAME, value);
            }
        }

        /// <summary>
        /// Default allows every installation; when an override returns false, Run calls
        /// OnCustomConditionsCheckFailed and returns before the view is created.
        /// </summary>
        public virtual bool CheckCustomConditions()
        {
            return true;
        }

        /// <summary>
        /// Overridable method for specific environment check
        /// </summary>
        public virtual void OnCustomConditionsCheckFailed()
        {
        }

        /// <summary>
        /// Raised when another launch is detected; it queues ShowMainWindow on the dispatcher of
        /// the thread that raises the event. Failures are only logged.
        /// </summary>
        private void OnOtherInstanceDetect(object sender, EventArgs e)
        {
            try
            {
                Dispatcher.CurrentDispatcher.BeginInvoke((Action)this.ShowMainWindow);
            }
            catch (Exception ex)
            {
                Logger.Info(@"Error on show main window: {0}.", ex);
            }
        }

        private void SetCulture()
        {
            // A null culture leaves the thread's culture unchanged; otherwise UI and formatting
            // culture are both set for the thread running Run.
            if (StartupFlags.InstallationCulture == null)
                return;

            Logger.Info(@"Set current thread culture to: {0}.", StartupFlags.InstallationCulture.ToString());
            System.Threading.Thread.CurrentThread.CurrentUICulture = StartupFlags.InstallationCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = StartupFlags.InstallationCulture;
        }

        /// <summary>
        /// Reads the current AID and CID Burn variables, then lets command-line arguments override
        /// them. Example: "AID=123" sets AID to "123". Split keeps only the text between the first
        /// and second '=', so "AID=1=2" gives "1". A later matching argument overwrites an earlier
        /// one, and prefix matching is case-sensitive.
        /// </summary>
        private void SetAffiliateFromArgs(string[] args)
        {
            Logger.Info(@"Set affiliate params.");
            var currentAid = this.BurnUtils.GetStringBurnVariable("AID");
            var currentCid = this.BurnUtils.GetStringBurnVariable("CID");
            Logger.Info(@"Current AID is: {0}, Current CID is: {1}.", currentAid, currentCid);

            foreach (var arg in args)
            {
                if (arg.StartsWith("AID" + '='))
                {
                    currentAid = arg.Split('=')[1];
                    this.BurnUtils.SetBurnStringVariable("AID", currentAid);
                }

                if (arg.StartsWith("CID" + '='))
                {
                    currentCid = arg.Split('=')[1];
                    this.BurnUtils.SetBurnStringVariable("CID", currentCid);
                }
            }

            // Computed from the Aid property, not from currentAid.
            this.AidNumber = AidUtils.ExtractIdFromAid(this.Aid);
        }

        private void PrintMetrics()
        {
            Logger.Info("LayoutDirectory = {0}", base.Command.LayoutDirectory);
            Logger.Info("Passthrough = {0}", base.Command.Passthrough);
            Logger.Info("Relation = {0}", base.Command.Relation);
            Logger.Info("Restart = {0}", base.Command.Restart);
            Logger.Info("Resume = {0}", base.Command.Resume);
            Logger.Info("SplashScreen = {0}", base.Command.SplashScreen);
        }

        /// <summary>
        /// Ending installation with all necessary actions
        /// </summary>
        public void CloseInstaller()
        {
            // Runs on every exit path of Run except the already-installed and custom-condition
            // returns. The engine is quit first with the tracker's exit code, then the dispatcher
            // is shut down, then files are deleted. The ProgramData directory is kept when
            // AppDirectoryDeleteFlag is false or a related bundle was detected.
            Logger.InfoBeforeCall();

            if (this.OperationTracker.IsMinorUpgrade || this.OperationTracker.IsMajorUpgrade)
                RemovePreviousUninstallInfoIfExist(Instance.Engine.VersionVariables[WIX_BUNDLE_VERSION].ToString());

            // NOTE: when removing the bundle, the bootstrapper application's process is set to null
            // so we have to call Quit in this thread after the Dispatcher has been shut down
            // (which happens when Application.Shutdown is called)
            base.Engine.Quit(this.OperationTracker.ExitCode);

            BootstrapHelpers.DestroyDispatcher();
            this.DeleteFlagsDirectory();
            this.DeleteSoftwareDirectory();

            var isRelatedBundleDetected = OperationTracker.IsRelatedBundleDetected;
            // Non-short-circuit OR; both operands are plain booleans, so the result equals the
            // usual "or".
            if (!this.AppDirectoryDeleteFlag | isRelatedBundleDetected)
            {
                Logger.Info("SolleNix ProgramData Directory no need to delete");
                return;
            }

            // Delete data dir
            var dataDirectory = this.ProgramDataDirectory;
            Logger.Info("Delete directory {0}", dataDirectory);
            FileUtils.DeleteQuietly(dataDirectory);
        }

        /// <summary>
        /// Walks each top-level folder of CommonApplicationData\Package cache and lets
        /// RemoveSupportPackageCache decide per folder whether it holds an older build of this
        /// bundle.
        /// </summary>
        private static void RemovePreviousUninstallInfoIfExist(string productVersion)
        {
            Logger.Info("Removing uninstall information not related to the version:{0}", productVersion);

            var dirs =
                Directory.GetDirectories(
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), PACKAGE_CACHE_FOLDER), "*",
                    SearchOption.TopDirectoryOnly);

            foreach (var dir in dirs)
            {
                RemoveSupportPackageCache(dir, productVersion);
            }
        }

        /// <summary>
        /// Remove support package cache
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="productVersion"></param>
        private static void RemoveSupportPackageCache(string dir, string productVersion)
        {
            // Scans only the folder's own .exe/.msi files. Files without a ProductName are
            // skipped, as are files of another product (name differs from WixBundleName, ignoring
            // case) and files whose version equals the current one. The first file of this product
            // with any other version triggers deletion of the Uninstall subkey named after the
            // folder and of the whole folder. Exceptions are caught per folder, so one failure
            // does not stop the others.
            try
            {
                foreach (var filePath in GetExeOrMsiFiles(Directory.GetFiles(dir)))
                {
                    var fileInfo = FileVersionInfo.GetVersionInfo(filePath);

                    if (fileInfo.ProductName != null)
                    {
                        if (!IsFileNameEqualsProductName(fileInfo))
                        {
                            Logger.Info("The file:{0} does not belong to SolleNix vpn", fileInfo.FileName);
                            //We do not delete installation files of other products.
                            continue;
                        }

                        // Example: current version "2.0" and a cached file with FileVersion "1.9"
                        // compare non-zero, so that folder is treated as stale; only an exact
                        // version match is kept.
                        if (VersionUtils.CompareVersions(fileInfo.FileVersion, productVersion) == 0)
                        {
                            Logger.Info("The file:{0} belongs to the current product version", fileInfo.FileName);
                            //We do not delete installation files of the current product version.
                            continue;
                        }

                        // FileName is the full path of a file in dir, so this is dir's own folder
                        // name, used as the Uninstall subkey name.
                        var cachedInstallerFolderName = Path.GetFileName(Path.GetDirectoryName(fileInfo.FileName));
                        Logger.Info("Delete folder from registry: {0}", cachedInstallerFolderName);
                        DeleteSubKeyTreeFromUninstall(cachedInstallerFolderName);

                        Directory.Delete(dir, recursive: true);
                        // The folder and the files being enumerated are gone, so scanning stops
                        // here.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Error on remove support package cache dir");
            }
        }

        /// <summary>
        /// Delete registry sub key
        /// </summary>
        /// <param name="keyName"></param>
        private static void DeleteSubKeyTreeFromUninstall(string keyName)
        {
            foreach (var registryUninstallFolder in REGISTRY_UNINSTALL_FOLDERS)
            {
                // Opened writable so the subtree can be deleted. DeleteSubKeyTree with false does
                // not throw when the subkey is absent, so a bundle registered in only one of the
                // two views is handled.
                using (var registryKey = Registry.LocalMachine.OpenSubKey(registryUninstallFolder, true))
                {
                    if (registryKey == null)
                    {
                        Logger.Info("Skip delete sub key tree, registryKey equals null");
                        return;
                    }

                    registryKey.DeleteSubKeyTree(keyName, false);
                }
            }
        }

        /// <summary>
        /// Lazy filter with case-sensitive extension checks: ".exe" and ".msi" match, while ".EXE"
        /// or ".MSI" do not.
        /// </summary>
        private static IEnumerable<string> GetExeOrMsiFiles(string[] files)
        {
            return files.Where(x =>
            {
                var extension = Path.GetExtension(x);
                return extension == EXE_EXTENSION || extension == MSI_EXTENSION;
            });
        }

        private static bool IsFileNameEqualsProductName(FileVersionInfo fileVersionInfo)
        {
            Logger.Info("Check file name");
            return fileVersionInfo.ProductName.EqualsIgnoreCase(Instance.Engine.StringVariables[WIX_BUNDLE_NAME]);
        }

        /// <summary>
        /// Writes the affiliate ID to HKLM only for an install action with a non-empty ID, and not
        /// when running under the system account. Any error is logged and swallowed, so it never
        /// blocks CloseInstaller, which Run calls next.
        /// </summary>
        private void UpgradeRegistry(string affId)
        {
            try
            {
                Logger.Info(@"Upgrade registry.");

                if (!this.OperationTracker.IsInstallation)
                {
                    Logger.Info(@"Cannot upgrade registry, launch action : {0}", this.OperationTracker.IsInstallation);
                    return;
                }

                if (string.IsNullOrEmpty(affId))
                {
                    Logger.Info(@"AffId not specified.");
                    return;
                }

                if (ProcessUtils.CheckIsCurrentProcessRunFromSystem())
                {
                    Logger.Info(@"Installer is running under system account, do nothing.");
                    return;
                }

                Logger.Info(@"Set affiliate ID variable to: {0}.", affId);
                this.SetRegistryValue(affId);
            }
            catch (Exception ex)
            {
                Logger.Info(@"Error on updating registry: {0}.", ex);
            }
        }

        private void SetRegistryValue(string affId)
        {
            RegistryUtils.SetValueExt(RegistryHive.LocalMachine, this.RegistryHklmPath,
                this.RegistryAidKey, affId);
        }

        /// <summary>
        /// Safe to call more than once: the field is nulled after release, so the next call only
        /// logs. ReleaseMutex requires the calling thread to own the mutex.
        /// </summary>
        public void ReleaseBurnUIMutex()
        {
            if (BurnUiMutex == null)
            {
                Logger.Info("No need to release burn UI mutex, because it is already released or even absent");
                return;
            }

            Logger.Info(@"Release burn UI mutex.");
            BurnUiMutex.ReleaseMutex();
            BurnUiMutex.Dispose();
            BurnUiMutex = null;

            Logger.Info(@"Mutex has been released.");
        }

        /// <summary>
        /// Errors are logged and swallowed, leaving InstallLocation unset. GetInstallLocation's
        /// default returns an empty string when the registry has no value, which is then pushed
        /// into both Burn variables.
        /// </summary>
        private void SetDefaultProperties()
        {
            try
            {
                Logger.Info(@"Set default variables.");

                var installLocation = GetInstallLocation();
                this.InstallLocation = installLocation;

                Logger.Info(@"Set install location to: {0}.", installLocation);
            }
            catch (Exception ex)
            {
                Logger.Info(@"Error on set default variables: {0}.", ex);
            }
        }

        /// <summary>
        /// Default install location taken from the registry by the MSI product code.
        /// </summary>
        /// <returns></returns>
        protected virtual string GetInstallLocation()
        {
            return BootstrapHelpers.GetInstallLocationFromRegistry(this.MsiProductCode);
        }

        /// <summary>
        /// The result of WaitOne is ignored, so after at most ENGINE_DETECT_TIMEOUT_MILLISECONDS
        /// (2000 ms) Run continues whether or not detection has signalled.
        /// </summary>
        private void WaitDetectionQuiet()
        {
            try
            {
                this.OperationTracker.DetectWaitHandler.WaitOne(ENGINE_DETECT_TIMEOUT_MILLISECONDS);
            }
            catch (Exception)
            {
                Logger.Info("Wait for operation timed out.");
            }
        }

        /// <summary>
        /// Skipped only for a plain install. Uninstall, repair and other actions, plus an install
        /// that is a minor upgrade, delete the software directory. The current user's copy is
        /// removed unless running as the system account, and every user profile's roaming AppData
        /// copy is then removed in all cases.
        /// </summary>
        private void DeleteSoftwareDirectory()
        {
            Logger.InfoBeforeCall();
            if (InstallationProperties.LaunchAction == LaunchAction.Install && !OperationTracker.IsMinorUpgrade)
            {
                Logger.Info("No need to delete Sollenix software directory");
                return;
            }

            // Delete software directory.
            if (!ProcessUtils.CheckIsCurrentProcessRunFromSystem())
            {
                var directory = this.SoftwareDirectoryPath;
                Logger.Info("Current process is not running under system account, deleting Sollenix software directory: {0}", directory);
                FileUtils.DeleteQuietly(directory);
            }

            // Deletes the AppData folder of every user
            this.DeleteSoftwareDirectoryBySystemUser();
        }

        private void DeleteSoftwareDirectoryBySystemUser()
        {
            try
            {
                Logger.Info("Attempting to find and clean AppData folders for all users");
                // Only the last path segment is kept, e.g. a software path ending in "\Tool"
                // yields "Tool", which is then looked up in each profile's AppData\Roaming.
                var softwareDirectoryName = new DirectoryInfo(this.SoftwareDirectoryPath).Name;
                Logger.Verbose("Software directory name: {0}", softwareDirectoryName);

                using (var profilesKey = Registry.LocalMachine.OpenSubKey(USER_PROFILES_KEY))
                {
                    if (profilesKey == null)
                    {
                        Logger.Warn("Could not open ProfileList registry key");
                        return;
                    }

                    // Each ProfileList subkey describes one local profile;
                    // DeleteDirectoryFromAppData filters them.
                    foreach (var keyName in profilesKey.GetSubKeyNames())
                    {
                        this.DeleteDirectoryFromAppData(profilesKey, keyName, softwareDirectoryName);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error while cleaning AppData folders: {0}", ex);
            }
        }

        /// <summary>
        /// If this key contains profile info delete directory from app data
        /// </summary>
        /// <param name="profilesKey"></param>
        /// <param name="keyName"></param>
        /// <param name="directory"></param>
        private void DeleteDirectoryFromAppData(RegistryKey profilesKey, string keyName, string directory)
        {
            // Skips profiles with no readable key, no ProfileImagePath, or a path that lacks
            // "Users" (a case-sensitive substring test). Example: "C:\Users\name" becomes
            // "C:\Users\name\AppData\Roaming\<directory>".
            using (var userKey = profilesKey.OpenSubKey(keyName))
            {
                if (userKey == null)
                {
                    Logger.Verbose("Skipping profile: {0}, user key is null", keyName);
                    return;
                }

                var profilePath = userKey.GetValue("ProfileImagePath") as string;
                if (string.IsNullOrEmpty(profilePath))
                {
                    Logger.Verbose("Skipping profile: {0}, profile path is empty", keyName);
                    return;
                }

                if (!profilePath.Contains("Users"))
                {
                    Logger.Verbose("Skipping non user profile: {0}", profilePath);
                    return;
                }

                Logger.Verbose("Found user profile: {0}", profilePath);

                var appDataPath = Path.Combine(profilePath, "AppData", "Roaming", directory);
                Logger.Info("Deleting AppData folder: {0}", appDataPath);

                FileUtils.DeleteQuietly(appDataPath);
            }
        }


        /// <summary>
        /// Deletes the install-in-progress flag file for every launch action except uninstall.
        /// </summary>
        private void DeleteFlagsDirectory()
        {
            Logger.InfoBeforeCall();
            if (InstallationProperties.LaunchAction == LaunchAction.Uninstall)
            {
                Logger.Info("No need to delete flags directory. Launch action is uninstall");
                return;
            }

            var flagFile = this.InstallInProcessFlagFile;
            Logger.Info("Delete file {0}", flagFile);
            FileUtils.DeleteQuietly(flagFile);
        }

        /// <summary>
        /// The view model's shutdown work runs before the UI mutex is released, and the base
        /// handler runs last.
        /// </summary>
        protected override void OnShutdown(ShutdownEventArgs args)
        {
            this.ShutdownCallback();
            this.ReleaseBurnUIMutex();

            Logger.Info(@"Shutdown installer.");

            base.OnShutdown(args);
        }
    }
}
