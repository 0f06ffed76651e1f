using System;
using System.Diagnostics;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Ipc;
using SolleNix.Utils.Windows;
using Sollenix.UI;
using Sollenix.UI.Controllers.Interfaces;
using Sollenix.UI.Events;
using Sollenix.UI.Service;
using Sollenix.UI.Services;
using Sollenix.UI.Toast;
using TinyIoC;
using TinyMessenger;

namespace Sollenix
{
    /// <summary>
    /// The client UI program (Sollenix.exe, started by the launcher): owns the single-instance mutex,
    /// answers the launcher's window messages, registers the UI services and hosts the main window.
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Messages the launcher sends over WM_COPYDATA (ANSI text)
        /// </summary>
        internal const string SHOW_SOLLENIX_WINDOW = nameof(SHOW_SOLLENIX_WINDOW);
        internal const string CUSTOM_PROTOCOL_MESSAGE = nameof(CUSTOM_PROTOCOL_MESSAGE);

        /// <summary>
        /// Memory-mapped file through which the launcher finds the main window handle (8 bytes)
        /// </summary>
        private const string MAIN_WINDOW_HANDLE_MMF_NAME = @"Local\SolleNix_MainWindow_Handle_MMF";
        private const int WM_COPYDATA = 0x004A;

        private static Mutex s_SingletonMutex;
        private MemoryMappedFile m_WindowHandleFile;
        private Sollenix.Helpers.TaskbarMenu m_TaskbarMenu;

        [StructLayout(LayoutKind.Sequential)]
        private struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        public static new App Current => (App)System.Windows.Application.Current;

        private static TinyIoCContainer IoC => TinyIoCContainer.Current;

        [STAThread]
        public static int Main(string[] args)
        {
            InitializeLogging();
            Logger.Info("Starting the client UI");

            // One copy per session: the launcher checks this mutex and messages the running copy.
            if (IpcUtils.IsSingletonMutexExists(Sollenix.Global.Constants.CLIENT_LOCAL_MUTEX_ID))
            {
                Logger.Info("Another instance is running, exiting");
                return 0;
            }

            s_SingletonMutex = IpcUtils.CreateSingletonMutex(Sollenix.Global.Constants.CLIENT_LOCAL_MUTEX_ID);
            try
            {
                var app = new App { ShutdownMode = ShutdownMode.OnExplicitShutdown };
                return app.Run();
            }
            finally
            {
                s_SingletonMutex.Dispose();
                Logger.Flush();
            }
        }

        /// <summary>
        /// Sends the log to the agent log folder (App.Locations.cs, built once Locations compiles)
        /// </summary>
        static partial void InitializeLogging();

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            DispatcherUnhandledException += (sender, args) => Logger.Error("Unhandled UI exception: {0}", args.Exception);

            // The UI services go into the container before the client services, whose constructors
            // resolve them.
            RegisterUiServices();

            // Then the client services (017); no file of the first commit produces the key the
            // service client is started with.
            ClientServiceLocator.RegisterServices(null);
            ClientServiceLocator.RegisterClientWindowsService();
            ClientServiceLocator.RegisterSciterEntities();

            MainWindow = new Window { Title = "SolleNix", Width = 1024, Height = 700, WindowStartupLocation = WindowStartupLocation.CenterScreen };
            MainWindow.SourceInitialized += OnMainWindowSourceInitialized;
            MainWindow.Closing += (sender, args) =>
            {
                // Closing the main window hides it; the tray keeps the program running.
                if (!IsExiting)
                {
                    args.Cancel = true;
                    MainWindow.Hide();
                }
            };
            new WindowInteropHelper(MainWindow).EnsureHandle();

            // The tray is the program's resident surface: its menu shows the icon once built.
            IoC.Register<TrayPopupManager>().AsSingleton();
            m_TaskbarMenu = IoC.Resolve<Sollenix.Helpers.TaskbarMenu>();

            System.Threading.Tasks.Task.Run(() => ClientServiceLocator.Connect());
        }

        /// <summary>
        /// Registers the services 018 implements for the interfaces of 017.
        /// </summary>
        private void RegisterUiServices()
        {
            IoC.Register<IUiThreadDispatcher, WpfThreadDispatcher>().AsSingleton();
            IoC.Register<ICallbackServiceMediator>(CallbackServiceMediator);
            IoC.Register<Sollenix.UI.StateService.IClientUserPreferencesStateService, ClientUserPreferencesStateService>().AsSingleton();
            IoC.Register<IClientUserPreferencesFilterSubscriptionService, ClientUserPreferencesFilterSubscriptionService>().AsSingleton();
            IoC.Register<IClientUserPreferencesFilteringLogService, ClientUserPreferencesFilteringLogService>().AsSingleton();
            IoC.Register<Sollenix.UI.StateService.IClientUserPreferencesStateService, ClientUserPreferencesStateService>().AsSingleton();
            IoC.Register<Sollenix.UI.StateService.IClientUserPreferencesSupportService, ClientUserPreferencesSupportService>().AsSingleton();
            IoC.Register<IClientAppStateControlService>(new ClientAppStateControlService(this));
            IoC.Register<IToastNotificationManager, ToastNotificationManager>().AsSingleton();
            IoC.Register<IClientUiWindowsService, ClientUiWindowsService>().AsSingleton();
            IoC.Register<IClientApplicationStartupService, Sollenix.UI.Service.Impl.ClientApplicationStartupService>().AsSingleton();
            RegisterLocationServices();
        }

        /// <summary>
        /// Takes the callback services' calls to the Sciter host once the main window's UI is loaded
        /// </summary>
        internal static CallbackServiceMediator CallbackServiceMediator { get; } = new CallbackServiceMediator();

        /// <summary>
        /// Registers the services that use Locations (App.Locations.cs)
        /// </summary>
        partial void RegisterLocationServices();

        /// <summary>
        /// Gets true while the program closes
        /// </summary>
        public static bool IsExiting { get; private set; }

        #region Launcher messages

        private void OnMainWindowSourceInitialized(object sender, EventArgs e)
        {
            var source = (HwndSource)PresentationSource.FromVisual(MainWindow);
            source.AddHook(WndProc);
            PublishMainWindowHandle(source.Handle);
        }

        private void PublishMainWindowHandle(IntPtr handle)
        {
            try
            {
                m_WindowHandleFile = MemoryMappedFile.CreateOrOpen(MAIN_WINDOW_HANDLE_MMF_NAME, 8);
                using (var accessor = m_WindowHandleFile.CreateViewAccessor(0, 8))
                {
                    accessor.Write(0, handle.ToInt64());
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("Cannot share the main window handle: {0}", ex);
            }
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg != WM_COPYDATA)
            {
                return IntPtr.Zero;
            }

            var data = (COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
            var bytes = new byte[data.cbData];
            Marshal.Copy(data.lpData, bytes, 0, data.cbData);
            HandleLauncherMessage(Encoding.Default.GetString(bytes));
            handled = true;
            return IntPtr.Zero;
        }

        /// <summary>
        /// Shows the window on SHOW_SOLLENIX_WINDOW, hands a custom-protocol command on to its service
        /// </summary>
        internal static void HandleLauncherMessage(string message)
        {
            Logger.Info("Launcher message: {0}", message);
            if (message == SHOW_SOLLENIX_WINDOW)
            {
                RestoreMainWindow();
                return;
            }

            if (message.StartsWith(CUSTOM_PROTOCOL_MESSAGE + " ", StringComparison.Ordinal) &&
                IoC.CanResolve<IClientCustomProtocolCommandService>())
            {
                IoC.Resolve<IClientCustomProtocolCommandService>().HandleCustomProtocolCommand(message.Substring(CUSTOM_PROTOCOL_MESSAGE.Length + 1));
            }
        }

        #endregion

        #region Windows

        /// <summary>
        /// Shows or hides the main window
        /// </summary>
        public static void ShowMainWindow(bool show = true)
        {
            var window = Current?.MainWindow;
            if (window == null)
            {
                return;
            }

            if (!show)
            {
                window.Hide();
                return;
            }

            window.Show();
        }

        /// <summary>
        /// Shows the main window, restores it from the minimized state and brings it to the front
        /// </summary>
        public static void RestoreMainWindow()
        {
            var window = Current?.MainWindow;
            if (window == null)
            {
                return;
            }

            window.Show();
            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }

            window.Activate();
        }

        /// <summary>
        /// Opens a tab of the main window: the router callback service takes the message to the UI
        /// </summary>
        public static void OpenTab(RouteName tab)
        {
            IoC.Resolve<ITinyMessengerHub>().Publish(new ClientTabChangedMessage(tab));
            RestoreMainWindow();
        }

        /// <summary>
        /// Shows the last notification again (the tray's "last message" item)
        /// </summary>
        public static void ShowLastBalloon()
        {
            IoC.Resolve<IToastNotificationManager>().ShowLastNotification();
        }

        /// <summary>
        /// Finds an open window of the given type
        /// </summary>
        public static Window GetExistingWindow(Type windowType)
        {
            return Current?.Windows.OfType<Window>().FirstOrDefault(window => window.GetType() == windowType);
        }

        /// <summary>
        /// Opens the url in the browser
        /// </summary>
        public static void OpenBrowser(string url, string browserFileExecutable = null)
        {
            BrowserUtils.OpenBrowser(url, browserFileExecutable);
        }

        #endregion

        #region Protection

        /// <summary>
        /// How long "temporarily disable protection" keeps it off
        /// </summary>
        private static readonly TimeSpan TEMPORARILY_DISABLE_PROTECTION_TIMEOUT = TimeSpan.FromSeconds(30);

        public static void EnableProtection()
        {
            IoC.Resolve<IClientProtectionService>().StartProtection();
        }

        public static void DisableProtection()
        {
            IoC.Resolve<IClientProtectionService>().StopProtection();
        }

        /// <summary>
        /// Stops protection and starts it again after a while
        /// </summary>
        public static void TemporarilyDisableProtection()
        {
            var protectionService = IoC.Resolve<IClientProtectionService>();
            protectionService.StopProtection();
            protectionService.DelayedStart(TEMPORARILY_DISABLE_PROTECTION_TIMEOUT);
        }

        #endregion

        #region Close and restart

        /// <summary>
        /// Closes the program
        /// </summary>
        public static void CloseApp(bool isStopFiltering = true, bool leaveServiceRunning = true)
        {
            Logger.Info("Closing the application, stop filtering: {0}, leave the service running: {1}", isStopFiltering, leaveServiceRunning);
            IsExiting = true;
            Current.Dispatcher.Invoke(() => Current.Shutdown());
        }

        /// <summary>
        /// Starts the program anew and closes this copy
        /// </summary>
        public void RestartApp()
        {
            Logger.Info("Restarting the application");
            s_SingletonMutex?.Dispose();
            s_SingletonMutex = null;
            Process.Start(Process.GetCurrentProcess().MainModule.FileName);
            CloseApp(false);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            m_WindowHandleFile?.Dispose();
            base.OnExit(e);
        }

        #endregion
    }
}
