/*
 * Runs the installer's bootstrapper. Run sets the shared Instance, creates the logger, navigator,
 * burn utils, service client, tracker and configuration, and starts detection. It then either
 * quits early or builds the window and blocks in the WPF dispatcher until CloseInstaller shuts it
 * down. The static Instance is how helper classes such as HelpMethods and ForwardLinks reach the
 * engine and logger, so they only work once Run has started. A single-instance lock and a global
 * UI mutex keep concurrent installers apart. On shutdown it may register the user's email with the
 * service, and then it releases the UI mutex.
 */
namespace Sollenix.Burn
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Security;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using Sollenix.Burn.Commons;
    using Sollenix.Commons.App;
    using Sollenix.Burn.Crash;
    using Sollenix.Burn.Models;
    using Sollenix.Burn.Promo;
    using Sollenix.Burn.ViewModels;
    using Sollenix.Burn.Views;
    using Microsoft.Tools.WindowsInstallerXml;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    /// <summary>
    /// The bootstrapper application.
    /// </summary>
    public class SollenixBootstrap : BootstrapperApplication
    {
        /// <summary>
        /// Ends with a backslash so the product key can be appended directly.
        /// </summary>
        private const    string             REGISTRY_UNINSTALL_PATH = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const    string             INSTALL_LOCATION        = @"InstallLocation";
        private readonly TimeSpan           m_BurnUIMutexTimeout    = TimeSpan.FromSeconds(30); // 30 seconds
        /// <summary>
        /// Set at the top of Run and null before that, so static members here and in other classes
        /// must not be used earlier.
        /// </summary>
        private static   SollenixBootstrap   m_Instance;
        // Held as object, so the type loads where the window library is absent (the tests run without WPF).
        private static   object             s_InstallerMainWindow;
        private static   MainWindow         m_InstallerMainWindow { get { return (MainWindow)s_InstallerMainWindow; } set { s_InstallerMainWindow = value; } }

        private string                      m_InstallLocation;
        private Navigator                   m_Navigator;
        /// <summary>
        /// Non-null only while this process owns the global UI mutex; ReleaseBurnUIMutex resets it
        /// to null.
        /// </summary>
        private Mutex                       m_BurnUIMutex;
        private ServiceClient               m_ServiceClient;
        private CrashReporter               m_CrashReporter;

        public SollenixBootstrap()
        {
        }

        /// <summary>
        /// Gets the installer bootstrapper reference.
        /// </summary>
        public static SollenixBootstrap Instance => m_Instance;

        /// <summary>
        /// Gets the instance of <see cref="Logger" />.
        /// </summary>
        public Logger Logger { get; private set; }

        /// <summary>
        /// Gets the instance of <see cref="OperationTracker" />.
        /// </summary>
        public OperationTracker OperationTracker { get; private set; }

        /// <summary>
        /// Gets the installer configuration loader.
        /// </summary>
        public InstallerConfigurationLoader InstallationConfigurationLoader { get; private set; }

        /// <summary>
        /// Gets the instance of <see cref="BurnUtils" />.
        /// </summary>
        public BurnUtils BurnUtils { get; private set; }

        /// <summary>
        /// ID of partner passed via cmd
        /// </summary>
        public int AidNumber { get; private set; }

        /// <summary>
        /// Method for run application. Main entry point.
        /// </summary>
        protected override void Run()
        {
            // Assigned first because the version log just below and the helper classes read the
            // engine through Instance.
            m_Instance = this;
            this.Logger = new Logger(this);
            this.Logger.Message("Hello, I'm Sollenix bootstrapper, version {0}", Instance.Engine.VersionVariables["WixBundleVersion"]);

            this.Logger.Message("Set base properties.");

            this.Logger.Message("Create navigator.");
            m_Navigator = new Navigator();

            this.Logger.Message("Initialize the crash reporter.");
            m_CrashReporter = new CrashReporter();
            // From here on an unhandled exception takes the crash path, which needs the
            // m_Navigator created above.
            AppDomain.CurrentDomain.UnhandledException += this.OnUnhandledException;

            // Stored statically so that CreateCurrentOperationSteps can later choose uninstall or
            // install steps.
            InstallationProperties.LaunchAction = this.Command.Action;
            this.Logger.Message("Run. Bootstrapper = {0}", this.Command.Action);

            this.Logger.Message("Initialize startup flags.");

            // The raw process arguments are used here rather than the engine's command, and they
            // are later scanned again for AID= and CID=.
            var args = Environment.GetCommandLineArgs();
            var argsText = StringUtils.Join(" ", args);
            this.Logger.Message("Startup parameters: {0}.", argsText);

            // The culture from the flags is applied to this thread before the window and view
            // models are built, so their resources and formatting use it.
            StartupFlags.Initialize(args, this.Logger);
            if (StartupFlags.InstallationCulture != null)
            {
                this.Logger.Message("Set current thread culture to: {0}.", StartupFlags.InstallationCulture.ToString());

                Thread.CurrentThread.CurrentUICulture = StartupFlags.InstallationCulture;
                Thread.CurrentThread.CurrentCulture = StartupFlags.InstallationCulture;
            }

            this.Logger.Message("Initialize burn utils.");
            this.BurnUtils = new BurnUtils(this);

            this.Logger.Message("Create service client.");
            m_ServiceClient = new ServiceClient();

            this.Logger.Message("Initialize operation tracker.");
            this.OperationTracker = new OperationTracker();

            this.Logger.Message("Initialize installation config.");
            this.InstallationConfigurationLoader = new InstallerConfigurationLoader();
            // The configuration is loaded before the steps are created, because the license step
            // receives this loader.
            this.InstallationConfigurationLoader.LoadInstallerConfiguration();

            this.Logger.Message("Detect engine");
            // Starts detection; WaitDetectionQuiet below gives it up to two seconds to signal
            // through the tracker before the tracker's flags are read.
            this.Engine.Detect();

            PrintMetrics();

            // Upgrades skip the single-instance check, so an upgrade can start while another
            // installer holds the lock; otherwise a second instance quits with the tracker's exit
            // code.
            if (!StartupFlags.Upgrade)
            {
                if (!CheckIsSingleInstance())
                {
                    Logger.Message("Found an other instance running. Shutting down.");
                    CloseInstaller();
                    return;
                }
            }

            this.Logger.Message("Wait for detection complete.");
            this.WaitDetectionQuiet();

            this.Logger.Message("Is need show already installed message.");
            // When the tracker reports both an existing install and an installation run, the run
            // stops here after a message.
            if (this.OperationTracker.AlreadyInstalled && this.OperationTracker.IsInstallation)
            {
                this.AlreadyInstalled();
                return;
            }

            // Order matters here: InstallLocation needs BurnUtils, and AidNumber from
            // SetAffiliateFromArgs must exist before InitializeView passes it to the license step.
            this.SetDefaultProperties();

            this.SetAffiliateFromArgs(args);

            this.ApplyWorkarounds();

            this.InitializeView();

            this.Logger.Message("Run dispatcher");
            // Blocks this thread in the message loop until the dispatcher is shut down, which
            // DestroyDispatcher does when CloseInstaller runs.
            Dispatcher.Run();

            this.Logger.Message("Quit with result: {0}", this.OperationTracker.ExitCode);

            CloseInstaller();
        }

        /// <summary>
        /// Ends the message loop of the calling thread's dispatcher, which lets Dispatcher.Run
        /// return; failures are only logged.
        /// </summary>
        private void DestroyDispatcher()
        {
            try
            {
                Dispatcher.CurrentDispatcher.InvokeShutdown();
            }
            catch (Exception ex)
            {
                this.Logger.Message("Error on destroy dispatcher: {0}",ex);
            }
        }

        /// <summary>
        ///     Gets the install location.
        /// </summary>
        public string InstallLocation
        {
            get { return m_InstallLocation; }
            set
            {
                m_InstallLocation = value;
                // The same path is mirrored into two burn variables, and the setter needs
                // BurnUtils, so it cannot run before Run creates it.
                BurnUtils.SetBurnStringVariable("INSTALLPATH", value);
                BurnUtils.SetBurnStringVariable("INSTALLLOCATION", value);
            }
        }

        /// <summary>
        /// Method for handling event about already installed bundle.
        /// </summary>
        private void AlreadyInstalled()
        {
            this.Logger.Message("Bundle already installed, cancel installation.");

            // Quiet runs skip the message box and only log and quit.
            if (!StartupFlags.Quiet)
            {
                MessageBox.Show(Burn.Properties.Resources.MessageBoxAlredyInstalledText, "SolleNix", MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
            }

            Instance.Logger.Message("Begin close app.");
            CloseInstaller();
        }
        
        /// <summary>
        /// Method check if this is the single running instance.
        /// If the instance mutex is acquired, method subscribes to other instance start and returns true.
        /// </summary>
        /// <returns>True, if element is single, false otherwise.</returns>
        private bool CheckIsSingleInstance()
        {
            try
            {
                // Returns false both when another process holds the named lock and when acquiring
                // throws, and Run closes the installer in either case.
                if (!SingleInstanceApp.Acquire("SollenixInstaller_F23CB6CB-327E-4BB5-B9DF-7062501506B8"))
                {
                    return false;
                }

                this.Logger.Message("Mutex was acquired successfully, starting application");
                // Keeps listening, so a later launch of a second instance brings this one's window
                // forward through OnOtherInstanceDetect.
                SingleInstanceApp.OtherApplicationStarted += OnOtherInstanceDetect;

                return true;
            }
            catch (Exception ex)
            {
                this.Logger.Message("Cannot check if this is single instance: {0}", StringUtils.FormatException(ex));
            }

            return false;
        }

        /// <summary>
        /// Handler for other instance detect event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private static void OnOtherInstanceDetect(object sender, EventArgs e)
        {
            try
            {
                // Queues ShowMainWindow on the dispatcher instead of touching the window directly
                // from the event.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(ShowMainWindow));
            }
            catch (Exception ex)
            {
                Instance.Logger.Message("Error on show main window: {0}.", ex);
            }
        }
        
        /// <summary>
        /// Method for apply MS workarounds.
        /// </summary>
        private void ApplyWorkarounds()
        {
            WorkaroundUtils.NgenWorkaround();
        }

        /// <summary>
        /// Method for read affId values.
        /// </summary>
        /// <param name="args">Command line args.</param>
        private void SetAffiliateFromArgs(string[] args)
        {
            this.Logger.Message("Set affiliate params.");

            var aid = BurnUtils.GetStringBurnVariable("AID");
            var cid = BurnUtils.GetStringBurnVariable("CID");

            this.Logger.Message("Current AID is: {0}, Current CID is: {1}.", aid, cid);

            // Command-line values override the bundle variables, and for a repeated key the last
            // one wins; e.g. "AID=42_x" sets AID to "42_x", while "AID=a=b" keeps only "a" because
            // only the second split piece is taken.
            foreach (var arg in args)
            {
                if (arg.StartsWith("AID="))
                {
                    aid = arg.Split('=')[1];
                    BurnUtils.SetBurnStringVariable("AID", aid);
                }

                if (arg.StartsWith("CID="))
                {
                    cid = arg.Split('=')[1];
                    BurnUtils.SetBurnStringVariable("CID", cid);
                }
            }

            // The registry gets the final AID before HelpMethods re-reads the now-updated AID
            // variable to compute AidNumber.
            this.UpgradeRegistry(aid);

            AidNumber = HelpMethods.ExtractIdFromAid();
        }

        /// <summary>
        /// Method for print metrics.
        /// </summary>
        private void PrintMetrics()
        {
            this.Logger.Message("LayoutDirectory = {0}", this.Command.LayoutDirectory);
            this.Logger.Message("Passthrough = {0}", this.Command.Passthrough);
            this.Logger.Message("Relation = {0}", this.Command.Relation);
            this.Logger.Message("Restart = {0}", this.Command.Restart);
            this.Logger.Message("Resume = {0}", this.Command.Resume);
            this.Logger.Message("SplashScreen = {0}", this.Command.SplashScreen);
        }

        /// <summary>
        /// Method for close application.
        /// </summary>
        public void CloseInstaller()
        {
            // Hands the tracker's current exit code to the engine, then stops the dispatcher.
            Engine.Quit(OperationTracker.ExitCode);
            DestroyDispatcher();
        }
        
        /// <summary>
        /// Method for upgrade registry properties.
        /// </summary>
        private void UpgradeRegistry(string affId)
        {
            try
            {
                this.Logger.Message("Upgrade registry.");

                // Only installations write the affiliate; other actions and an empty id leave the
                // registry as it is, and any registry error is logged and swallowed.
                if (!this.OperationTracker.IsInstallation)
                {
                    return;
                }

                if (string.IsNullOrEmpty(affId))
                {
                    this.Logger.Message("AffId not specified.");
                    return;
                }
                
                this.Logger.Message("Set affid variable to: {0}.", affId);
                RegistryUtils.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Sollenix", "AffiliateId", affId);
            }
            catch (Exception ex)
            {
                this.Logger.Message("Error on add to autostart: {0}.", ex);
            }
        }

        /// <summary>
        /// Returns the InstallLocation value from the product's uninstall key, not the key path
        /// itself, passing string.Empty as the fallback to RegistryUtils.
        /// </summary>
        private string GetUninstallRegistryPath()
        {
            var registryPath = $"{REGISTRY_UNINSTALL_PATH}{{685F6AB3-7C61-42D1-AE5B-3864E48D1035}}";
            this.Logger.Message("Try to find install location in {0}.", registryPath);

            return RegistryUtils.GetValue(registryPath, INSTALL_LOCATION, string.Empty);
        }

        /// <summary>
        /// Method for acquire UI mutex if need.
        /// </summary>
        private void AcquireBurnUiMutexIfNeed()
        {
            this.Logger.Message("Start acquiring the burn UI mutex");

            // Skipped for non-installations and when running under the system account, which
            // leaves m_BurnUIMutex null.
            if (!this.OperationTracker.IsInstallation || ProcessUtils.CheckIsCurrentProcessRunFromSystem())
            {
                return;
            }

            this.Logger.Message("This is installation process and burn installer doesn't run from the system account, acquire the burn UI mutex");

            // The Global prefix puts the mutex in the machine-wide kernel namespace, so installers
            // in different sessions also wait on it.
            m_BurnUIMutex = CommunicationUtils.CreateMutex("Global\\SollenixBurn_UI_F23CB6CB-C5F8-47BA-B854-DB660C1500BB");

            // Waits up to 30 seconds; on timeout the TimeoutException leaves InitializeView before
            // the window is shown.
            if (!m_BurnUIMutex.WaitOne(m_BurnUIMutexTimeout, false))
            {
                throw new TimeoutException("Burn UI mutex cannot be acquired properly");
            }

            this.Logger.Message("Acquiring the burn UI mutex has been completed successfully");
        }

        /// <summary>
        /// Method for release UI mutex if needed.
        /// </summary>
        private void ReleaseBurnUIMutex()
        {
            // The null check makes repeat calls harmless, since both OnShutdown and the
            // unhandled-exception path call this.
            if (m_BurnUIMutex == null)
            {
                this.Logger.Message("No need to release burn UI mutex, because it is already released or even absent");
                return;
            }

            this.Logger.Message("Release burn UI mutex.");
            // ReleaseMutex throws if the calling thread does not own the mutex, so it has to run
            // on the thread that acquired it in InitializeView.
            m_BurnUIMutex.ReleaseMutex();
            m_BurnUIMutex.Dispose();
            m_BurnUIMutex = null;
            this.Logger.Message("Mutex has been released.");
        }

        /// <summary>
        /// Method for set default variables.
        /// </summary>
        private void SetDefaultProperties()
        {
            try
            {
                this.Logger.Message("Set default variables.");

                // Whatever the lookup returns, including the empty fallback, becomes
                // InstallLocation and its burn variables; errors are logged and leave the previous
                // value.
                var uninstallRegistryPath = GetUninstallRegistryPath();
                this.InstallLocation = uninstallRegistryPath;

                this.Logger.Message("Set install location to: {0}.", uninstallRegistryPath);
            }
            catch (Exception ex)
            {
                this.Logger.Message("Error on set default variables: {0}.", ex);
            }
        }

        /// <summary>
        /// Method for wait for detection finished.
        /// </summary>
        private void WaitDetectionQuiet()
        {
            try
            {
                // Waits at most 2000 ms and ignores the returned flag, so Run continues whether or
                // not detection has signalled; only an exception reaches the catch.
                var handle = this.OperationTracker.DetectWaitHandler;
                handle.WaitOne(2000);
            }
            catch (Exception)
            {
                this.Logger.Message("Wait for operation timed out.");
            }
        }
        
        /// <summary>
        /// <see cref="AppDomain.UnhandledException" /> event handler.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs ex)
        {
            // With the attributes above, this handler is also called for corrupted-state
            // exceptions; it logs, moves the UI to the error step, then queues the mutex release
            // on the application dispatcher.
            this.Logger.Message("Exception has occured: {0}", (Exception)ex.ExceptionObject);
            ShowCrashReportDialog((Exception)ex.ExceptionObject);
            Application.Current.Dispatcher.BeginInvoke((Action)ReleaseBurnUIMutex);
        }

        private void ShowCrashReportDialog(Exception exception)
        {
            this.Logger.Message("Exception has occured: {0}", exception);

            // Exceptions thrown before Run creates the navigator are only logged.
            if (m_Navigator == null)
            {
                return;
            }

            this.OperationTracker.OperationResult = OperationResult.Error;
            this.OperationTracker.OperationError = exception;

            // Jumps to the final step, which is InstallResultViewModel with the crash reporter for
            // installs and UninstallProgressViewModel for other actions.
            m_Navigator.Last();
        }

        /// <summary>
        /// Method for initialize installer's window.
        /// </summary>
        private void InitializeView()
        {
            this.Logger.Message("Create main window.");

            // CloseInstaller is passed as a callback so the view can end the run itself.
            var viewModel = new MainWindowViewModel(m_Navigator, CloseInstaller);

            this.Logger.Message("Create operation steps.");
            // The steps are assigned before MainWindow is constructed from the view model.
            m_Navigator.Steps = this.CreateCurrentOperationSteps(m_Navigator);

            m_InstallerMainWindow = new MainWindow(viewModel);

            this.Logger.Message("Set handler.");
            WindowUtils.SetWindowHandle(m_InstallerMainWindow);

            // In quiet mode the window is created but never shown and the UI mutex is not taken,
            // while the dispatcher still runs.
            if (!StartupFlags.Quiet)
            {
                AcquireBurnUiMutexIfNeed();

                this.Logger.Message("Show main window.");
                m_InstallerMainWindow.Show();
            }
            else
            {
                this.Logger.Message("This is quiet operation, skip show window.");
            }
        }

        /// <summary>
        /// Method used for create all operations items.
        /// </summary>
        /// <param name="navigatorCallbacks">Callback for operation bunch.</param>
        private System.Collections.Generic.List<ViewModelBase> CreateCurrentOperationSteps(INavigatorCallbacks navigatorCallbacks)
        {
            var steps = new System.Collections.Generic.List<ViewModelBase>();

            // Any action other than Install, not just uninstall, gets the two uninstall steps.
            if (InstallationProperties.LaunchAction != LaunchAction.Install)
            {
                this.Logger.Message("For uninstall.");

                steps.Add(new UninstallBeginViewModel(navigatorCallbacks));
                steps.Add(new UninstallProgressViewModel(navigatorCallbacks));

                this.Logger.Message("Uninstalling steps have been successfully created");

                return steps;
            }

            // Minor upgrades skip the license and promo pages; e.g. a fresh install yields
            // license, optional promo, progress and result, and a minor upgrade yields only
            // progress and result.
            if (!this.OperationTracker.IsMinorUpgrade)
            {
                this.Logger.Message("For install.");

                steps.Add(new LicenseAgreementViewModel(navigatorCallbacks, this.InstallationConfigurationLoader, this.AidNumber));
                if (YandexPromoEngine.IsYandexPromoApplies())
                {
                    steps.Add(new YandexPromoViewModel(navigatorCallbacks));
                }
            }
            else
            {
                this.Logger.Message("For upgrade.");
            }

            steps.Add(new InstallProgressViewModel(navigatorCallbacks));
            steps.Add(new InstallResultViewModel(navigatorCallbacks, m_CrashReporter));

            this.Logger.Message("Installing steps have been successfully created");

            return steps;
        }

        /// <summary>
        /// Method for show main window.
        /// </summary>
        private static void ShowMainWindow()
        {
            Instance.Logger.Message("Show main window.");
            // Guards the activation path from OnOtherInstanceDetect, which can fire before
            // InitializeView has created the window.
            if (m_InstallerMainWindow == null)
            {
                Instance.Logger.Message("Main window not initialized yet.");
                return;
            }

            m_InstallerMainWindow.Show();
            // Keeps a maximized window maximized and restores any other state, such as minimized,
            // to Normal.
            m_InstallerMainWindow.WindowState = m_InstallerMainWindow.WindowState == WindowState.Maximized ? WindowState.Maximized : WindowState.Normal;
            // Toggling Topmost around UpdateLayout lifts the window above the others without
            // leaving it pinned on top.
            m_InstallerMainWindow.Topmost = true;
            m_InstallerMainWindow.UpdateLayout();
            m_InstallerMainWindow.Topmost = false;
        }

        /// <summary>
        /// <see cref="BootstrapperApplication.OnShutdown" /> event callback.
        /// </summary>
        protected override void OnShutdown(ShutdownEventArgs args)
        {
            // Registration runs first, then the UI mutex is released before the base shutdown.
            this.ShutdownCallback();
            this.ReleaseBurnUIMutex();

            this.Logger.Message("Shutdown installer.");

            base.OnShutdown(args);
        }

        /// <summary>
        /// Method for send shutdown callback.
        /// </summary>
        private void ShutdownCallback()
        {
            try
            {
                this.Logger.Message("Shutdown callback");

                this.CheckForRegisterUser();

                // Registration has already run above, so an upgrade only changes what is logged
                // here; exceptions are logged and never block shutdown.
                if (StartupFlags.Upgrade)
                {
                    this.Logger.Message("This is upgrade operation, ignore callback.");
                    return;
                }

                this.Logger.Message("Callback has been sent.");
            }
            catch (Exception ex)
            {
                this.Logger.Message("Error on shutdown callback: {0}.", ex);
            }
        }

        /// <summary>
        /// Method for check if need register user.
        /// </summary>
        private void CheckForRegisterUser()
        {
            this.Logger.Message("Check if need to register user.");

            // Registration needs both a user email from the tracker and an AppId in the registry;
            // if either is missing it just logs and returns, and service errors are swallowed.
            if (string.IsNullOrEmpty(this.OperationTracker.UserEmail))
            {
                this.Logger.Message("User email is null or empty no need to register.");
                return;
            }

            try
            {
                // This is the same registry AppId value that ForwardLinks puts into its links.
                var appId = RegistryUtils.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Sollenix", "AppId", string.Empty);
                if (string.IsNullOrEmpty(appId))
                {
                    this.Logger.Message("Can't obtain application ID from registry, registration is not possible.");
                    return;
                }

                this.Logger.Message("Send register user request.");
                m_ServiceClient.RegisterUser(this.OperationTracker.UserEmail, this.OperationTracker.AllowMarketingConsent, appId);
                this.Logger.Message("Register request successfully sent.");
            }
            catch (Exception ex)
            {
                this.Logger.Message("Error occur when try to register user: {0}.", ex);
            }
        }
    }
}
