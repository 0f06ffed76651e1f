/*
 * Drives the tray icon of the client: its right-click menu, its icon image and its tooltip.
 * InitializeMenuItems builds a tree of MenuRow entries whose enabled, visible, checked and bold
 * states are delegates, so they re-query the service locator, the access check, the license and
 * the pending update each time they are evaluated. The icon is chosen from the stored protection
 * state, the license block and the pending update version. Service property changes, storage
 * reloads, theme, power, session and timer events are wired in SubscribeToEvents to the throttled
 * UpdateIcon path or to UpdateStatusThrottle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Threading;
using SolleNix.Sciter;
using SolleNix.Sciter.Types;
using SolleNix.Updater;
using SolleNix.Utils.UI.Tray;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Threading;
using SolleNix.Utils.Windows;
using Sollenix.Commons;
using Sollenix.Commons.Application;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.License;
using Sollenix.Commons.Settings;
using Sollenix.Global.Model.License;
using Sollenix.Global.Model.Settings;
using Sollenix.UI;
using Sollenix.UI.Converters;
using Sollenix.UI.Events;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using Microsoft.Win32;
using Timer = System.Timers.Timer;

namespace Sollenix.Helpers
{
    using Exception = System.Exception;

    /// <summary>
    /// Sealed tray menu that overrides the base hooks for building rows, subscribing to events and
    /// producing the tooltip.
    /// </summary>
    public sealed class TaskbarMenu : TaskBarMenuBase
    {
        #region Menu builder constants and vars

        /// <summary>
        /// Icon resource names: GetIconResourceName returns one of these and GetIconByResourceName
        /// turns it into the icon shown, with the load icon as the fallback for any protection
        /// state not matched there.
        /// </summary>
        private const string ICON_LOAD_TASKBAR_NAME = "IconLoadTaskbar";

        private const string ICON_WARNING_TASKBAR_NAME = "IconWarningTaskbar";

        private const string ICON_EXPIRED_TASKBAR_NAME = "IconExpiredTaskbar";

        private const string ICON_PAUSE_TASKBAR_NAME = "IconPauseTaskbar";

        private const string ICON_WORK_TASKBAR_NAME = "IconWorkTaskbar";

        private const string ICON_UPDATE_TASKBAR_NAME = "IconUpdateTaskbar";

        /// <summary>
        /// Key passed, together with the one-second delay below, to ThrottleEvent.Throttle for
        /// every UpdateIcon request.
        /// </summary>
        private const string UPDATE_ICON_THROTTLE_KEY = "UpdateIconThrottleKey";

        /// <summary>
        /// Tooltip timer interval: 30000 ms, so the relative "filters were updated" text is
        /// rewritten every 30 seconds even when nothing else changes.
        /// </summary>
        private const double TOOLTIP_UPDATE_INTERVAL_MS = 30000d;

        private static readonly TimeSpan UPDATE_ICON_THROTTLE_DELAY = TimeSpan.FromSeconds(1);

        /// <summary>
        /// True only when access is granted, both the extension and the filter subscription
        /// services are registered, and neither reports an update in progress; the &amp;&amp; chain
        /// resolves a service only after CanResolve has succeeded. It calls CHECK_ACCESS, declared
        /// below, which works because a lambda body runs at call time, after every static field has
        /// been initialized.
        /// </summary>
        private static readonly Func<bool> CHECK_CONNECTION_ACCESS_AND_UPDATE_IN_PROGRESS = () =>
            CHECK_ACCESS() &&
            ClientServiceLocator.IoC.CanResolve<IClientExtensionService>() &&
            ClientServiceLocator.IoC.CanResolve<IClientFilterSubscriptionService>() &&
            !ClientServiceLocator.IoC.Resolve<IClientExtensionService>().IsUpdateInProcess &&
            !ClientServiceLocator.IoC.Resolve<IClientFilterSubscriptionService>().IsUpdateInProcess;

        /// <summary>
        /// Returns false while the access service is not registered yet; otherwise the result of
        /// CheckAccess with a null argument.
        /// </summary>
        private static readonly Func<bool> CHECK_ACCESS = () => ClientServiceLocator.IoC.CanResolve<IClientAccessService>() && ClientServiceLocator.IoC.Resolve<IClientAccessService>().CheckAccess(null);

        private static readonly Func<bool> CHECK_AVAILABLE_BOLD_STYLE_FOR_OPEN_SOLLENIX_MENU = () => !CheckIsAvailableUpdateExist();
        
        /// <summary>
        /// True when the connection checks of CanCheckFurther pass and the license status is not
        /// blocked; a missing LicenseInfo counts as not blocked.
        /// </summary>
        private static readonly Func<bool> CHECK_FOR_ACTIVE_LICENSE = () => CanCheckFurther() && !IsLicenseBlocked(ClientServiceLocator.IoC.Resolve<IClientLicenseService>());

        /// <summary>
        /// Used for the buy row visibility and the days-left suffix of the tooltip.
        /// </summary>
        private static readonly Func<bool> IS_TRIAL_ACTIVE = () =>
        {
            // Disconnected, without access, or with the protection service unregistered, no trial
            // is reported.
            if (!CanCheckFurther())
                return false;

            var info = ClientServiceLocator.IoC.Resolve<IClientLicenseService>().LicenseInfo;
            if (info == null)
            {
                Logger.Verbose("Trying to get value from LicenseInfo, but it is null. Returned false from IS_TRIAL_ACTIVE.");
                return false;
            }

            // Both the license status and the application key decide whether the license counts as
            // a trial.
            return LicenseHelper.IsTrial(info.Status, info.ApplicationKey);
        };

        /// <summary>
        /// While disconnected, exit is always allowed; once connected, a failing access check
        /// disables the Exit row.
        /// </summary>
        private static readonly Func<bool> CHECK_EXIT_ALLOWANCE = () => ClientServiceLocator.IsConnected ? CHECK_ACCESS() : true;

        /// <summary>
        /// One shared instance, inserted several times into MenuRows.
        /// </summary>
        private static readonly MenuRow SEPARATOR = new MenuRow { Header = Constants.HYPHEN };

        /// <summary>
        /// Uses the same predicate as the "new version" row, so the separator appears and
        /// disappears together with it.
        /// </summary>
        private static readonly MenuRow UPDATE_SEPARATOR = new MenuRow { Header = Constants.HYPHEN, IsVisible = CheckIsAvailableUpdateExist };

        #endregion

        #region Private fields

        /// <summary>
        /// Also read by CheckIsPossibleToShowLastPopup for the last popup message row.
        /// </summary>
        private readonly TrayPopupManager m_TrayPopupManager;
        
        /// <summary>
        /// Static field written by each constructor call; later instances overwrite it.
        /// </summary>
        private static IClientSettingsService m_SettingsService;

        private readonly IClientLicenseService m_LicenseService;

        /// <summary>
        /// Static because the static CheckIsAvailableUpdateExist reads it, so it must be assigned
        /// by the constructor before any menu delegate or the update separator is evaluated.
        /// </summary>
        private static IClientUpdateServiceLocal m_UpdateService;
        
        /// <summary>
        /// Source of the protection state; its Reloaded event refreshes m_ProtectionState and the
        /// icon.
        /// </summary>
        private readonly IReloadableStorage<ProtectionStateResult> m_ProtectionStateResultStorage;

        private readonly IRouterCallbackService m_RouterCallbackService;

        private readonly IClientStatisticService m_ClientStatisticService;

        private readonly IReloadableStorage<GeneralSettings> m_GeneralSettingsStorage;

        private readonly IClientAppStateControlService m_ClientAppStateControlService;

        private readonly IActionInvokedCallbackService m_ActionInvokedCallbackService;

        private readonly IClientAccessService m_ClientAccessService;

        private readonly IClientFilterSubscriptionService m_SubscriptionService;

        private readonly IClientExtensionService m_ExtensionService;

        private readonly IClientFilterSubscriptionService m_ClientFilterSubscriptionService;

        /// <summary>
        /// Created and started in SubscribeToEvents; null until then.
        /// </summary>
        private Timer m_FilterLastTimeUpdateTimer;

        private readonly IClientUserPreferencesService m_ClientUserPreferencesService;

        /// <summary>
        /// Cached state read by the Enable, Pause and Stop predicates; refreshed in
        /// SubscribeToEvents and on each storage reload, whereas the icon and tooltip read the
        /// storage afresh each time.
        /// </summary>
        private ProtectionState m_ProtectionState;

        /// <summary>
        /// Keeps icon and tooltip writes in UpdateIconInternal from interleaving.
        /// </summary>
        private readonly object m_IconSyncRoot = new object();

        /// <summary>
        /// Cleared on the first UpdateIconInternal run; while true, OnThemeChanged swaps the
        /// renderer but leaves the icon alone.
        /// </summary>
        private bool m_IsFirstLoad = true;

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the injected services, then starts initialization last.
        /// </summary>
        public TaskbarMenu(TrayPopupManager trayPopupManager, IClientSettingsService settingsService, IClientLicenseService licenseService, IClientUpdateServiceLocal updateService,
            IClientAccessService clientAccessService, IClientFilterSubscriptionService subscriptionService, IClientExtensionService extensionService,
            IClientFilterSubscriptionService clientFilterSubscriptionService, IClientUserPreferencesService clientUserPreferencesService,
            IReloadableStorage<ProtectionStateResult> protectionStateResultStorage, IRouterCallbackService routerCallbackService,
            IClientStatisticService clientStatisticService, IReloadableStorage<GeneralSettings> generalSettingsStorage,
            IClientAppStateControlService clientAppStateControlService, IActionInvokedCallbackService actionInvokedCallbackService,
            TinyMessenger.ITinyMessengerHub hub)
            : base(trayPopupManager)
        {
            m_TrayPopupManager = trayPopupManager;
            m_SettingsService = settingsService;
            m_LicenseService = licenseService;
            m_UpdateService = updateService;
            m_ClientAccessService = clientAccessService;
            m_SubscriptionService = subscriptionService;
            m_ExtensionService = extensionService;
            m_ClientFilterSubscriptionService = clientFilterSubscriptionService;
            m_ClientUserPreferencesService = clientUserPreferencesService;
            m_ProtectionStateResultStorage = protectionStateResultStorage;
            m_RouterCallbackService = routerCallbackService;
            m_ClientStatisticService = clientStatisticService;
            m_GeneralSettingsStorage = generalSettingsStorage;
            m_ClientAppStateControlService = clientAppStateControlService;
            m_ActionInvokedCallbackService = actionInvokedCallbackService;
            // Called after every field is assigned so any work it starts finds all services in
            // place.
            OnInitializeSuccessAsync();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Parameterless overload used by SubscribeToEvents to apply the current theme once.
        /// </summary>
        private void OnThemeChanged()
        {
            OnThemeChanged(null, EventArgs.Empty);
        }
        private void OnThemeChanged(object sender, EventArgs e)
        {
            // Rebuilds the context menu renderer whenever the user preferences service reports a
            // theme change.
            Logger.InfoBeforeCall(null, "Method: \"{MethodName}\"; Invoker name: \"{InvokerName}\";", "OnThemeChanged");

            // The renderer is assigned on the UI thread because ContextMenuStrip is a WinForms
            // control.
            WpfUtils.RunOnUiThread(() =>
            {
                // A fresh TrayMenuRenderer is created on each call; its ColorTable background is
                // logged for diagnosing colors.
                var menuRenderer = new TrayMenuRenderer();
                Logger.Verbose("ColorTable.ToolStripDropDownBackground = {ColorTable.ToolStripDropDownBackground}", menuRenderer.ColorTable.ToolStripDropDownBackground);
                ContextMenuStrip.Renderer = menuRenderer;

                // This condition prevents a removal of SolleNix from the taskbar on application loading (only for ATI)
                // Tray icon will be updated from the proper methods
                if (m_IsFirstLoad)
                    return;
                    
                // Goes through the throttled UpdateIcon so the icon and tooltip are redrawn after
                // the renderer switch.
                UpdateIcon();

            }, false, false, DispatcherPriority.Normal);

            Logger.InfoAfterCall(null, "Method: \"{MethodName}\"; Invoker name: \"{InvokerName}\";", "OnThemeChanged");
        }

        /// <summary>
        /// Raised by m_FilterLastTimeUpdateTimer every 30 seconds; rewrites only the tooltip, not
        /// the icon, and does not go through the throttle.
        /// </summary>
        private void OnLastFilterUpdateTimerTick(object sender, EventArgs e)
        {
            // Update a tooltip
            SetNotifyIconText(NotifyIcon, TaskbarTooltip);
        }
        
        #endregion

        #region Private methods

        /// <summary>
        /// Gets current protection state
        /// </summary>
        /// <returns>A <see cref="ProtectionState"/> value</returns>
        private ProtectionState GetProtectionState()
        {
            // A null storage value and a null result both map to Unknown, which
            // GetIconResourceName turns into the load icon and TaskbarTooltip into the disabled
            // text.
            var protectionState = m_ProtectionStateResultStorage.GetValue()?.ProtectionState ?? ProtectionState.Unknown;
            if (protectionState == ProtectionState.Unknown)
                Logger.Warn("GetProtectionState: Unknown protection state");

            return protectionState;
        }

        /// <summary>
        /// Reloaded handler; both arguments are ignored and the state is re-read from the storage
        /// instead.
        /// </summary>
        private void OnProtectionStateResultUpdated(object _, ProtectionStateResult __)
        {
            Logger.Info($"Started - {nameof(OnProtectionStateResultUpdated)}");

            // Refreshes the cache used by the menu predicates before the redraw is requested.
            m_ProtectionState = GetProtectionState();

            UpdateIcon();

            Logger.Info($"Finished - {nameof(OnProtectionStateResultUpdated)}");
        }

        /// <summary>
        /// Handler for m_UpdateService.PropertyChanged; any property change there requests a
        /// redraw, since a pending update version switches the icon.
        /// </summary>
        private void UpdateIcon(object sender, System.EventArgs e)
        {
            Logger.Info($"Started - {nameof(UpdateIcon)}");

            UpdateIcon();

            Logger.Info($"Finished - {nameof(UpdateIcon)}");
        }

        /// <summary>
        /// Gets actual icon resource name
        /// </summary>
        /// <returns>Icon name as a string</returns>
        private string GetIconResourceName()
        {
            // Returned for any state not matched below, for example Unknown or NoConnection.
            var iconName = ICON_LOAD_TASKBAR_NAME;

            // Get an actual protection state
            var protectionState = GetProtectionState();

            // Update icon can't be available simultaneously with protection is disabled or license is blocked
            // Update icon has more priority
            if (protectionState == ProtectionState.Error)
            {
                // Error wins over everything, including a blocked license; for example, Error with
                // a blocked license still shows the warning icon.
                return ICON_WARNING_TASKBAR_NAME;
            }

            // If license is blocked - show error icon
            if (IsLicenseBlocked(m_LicenseService))
            {
                // Reached for every non-Error state, so a blocked license hides the pause, work
                // and update icons; Enabled with a blocked license returns the expired icon.
                return ICON_EXPIRED_TASKBAR_NAME;
            }

            if (protectionState == ProtectionState.Disabled)
            {
                return ICON_PAUSE_TASKBAR_NAME;
            }
            
            // The update icon appears only while protection is enabled; with Disabled the pause
            // icon is returned even if an update is pending.
            if (protectionState == ProtectionState.Enabled)
            {
                // Update icon
                if (m_UpdateService.CurrentUpdateInfo?.Version != null)
                    return ICON_UPDATE_TASKBAR_NAME;

                return ICON_WORK_TASKBAR_NAME;
            }

            return iconName;
        }

        /// <summary>
        /// A null service or null LicenseInfo both count as not blocked, so license-gated rows are
        /// not disabled by this check before license data arrives.
        /// </summary>
        private static bool IsLicenseBlocked(IClientLicenseService licenseService)
        {
            if (licenseService?.LicenseInfo != null)
                return LicenseHelper.IsLicenseBlocked(licenseService.LicenseInfo.Status);

            Logger.Verbose("Trying to get value from LicenseInfo, but it is null. Returned false from IsLicenseBlocked.");
            return false;
        }

        /// <summary>
        /// Predicate shared by the Pause and Stop rows: connection checks pass, the cached state is
        /// Enabled and the license is not blocked; Enabled with a blocked license greys out both
        /// rows.
        /// </summary>
        private bool CheckForDisableProtection()
        {
            if (!CanCheckFurther())
                return false;

            var protectionEnabled = m_ProtectionState == ProtectionState.Enabled;
            var licenseBlocked = IsLicenseBlocked(ClientServiceLocator.IoC.Resolve<IClientLicenseService>());

            return protectionEnabled && !licenseBlocked;
        }

        /// <summary>
        /// Predicate for the Enable row: any cached state other than Enabled, NoConnection or
        /// Unknown, for example Disabled or Error, enables it unless the license is blocked.
        /// </summary>
        private bool CheckForProtectionEnable()
        {
            if (!CanCheckFurther())
                return false;

            // Currently, it's impossible to enable protection at the start of application, or on language change, because now Sollenix doesn't have any service at that time
            var protectionDisabled = m_ProtectionState != ProtectionState.Enabled
                                  && m_ProtectionState != ProtectionState.NoConnection
                                  && m_ProtectionState != ProtectionState.Unknown;
            var licenseBlocked = IsLicenseBlocked(ClientServiceLocator.IoC.Resolve<IClientLicenseService>());

            return protectionDisabled && !licenseBlocked;
        }

        /// <summary>
        /// Common gate for license and protection checks: a live connection, both services
        /// registered and the access check passing; the || chain reaches Resolve only after
        /// CanResolve has succeeded.
        /// </summary>
        private static bool CanCheckFurther()
        {
            if (!ClientServiceLocator.IsConnected ||
                !ClientServiceLocator.IoC.CanResolve<IClientProtectionService>() ||
                !ClientServiceLocator.IoC.CanResolve<IClientAccessService>() ||
                !ClientServiceLocator.IoC.Resolve<IClientAccessService>().CheckAccess(null))
                return false;

            return true;
        }

        /// <summary>
        /// Read once, when InitializeMenuItems assigns it as the buy row header.
        /// </summary>
        private string TaskbarMenuBuyFullVersionText
        {
            get
            {
                // The resource is a composite format string whose {0} is filled with
                // ServiceCaptions.DAYS_LEFT.
                var text = Resources.TaskbarMenuBuyFullVersion;
                if (string.IsNullOrEmpty(text))
                {
                    // A null or empty resource is logged and becomes an empty header rather than
                    // making string.Format throw on null.
                    Logger.Warn("Buy full version text is empty. Current culture is {Culture}.", Resources.Culture.Name);
                    text = string.Empty;
                }

                return string.Format(text, ServiceCaptions.DAYS_LEFT);
            }
        }

        /// <summary>
        /// Builds the rows on a pool thread; the token can only stop the work before it starts,
        /// since InitializeMenuItems itself does not take it.
        /// </summary>
        protected override async Task InitializeMenuItemsAsync(CancellationToken cancellationToken)
        {
            await Task.Run(InitializeMenuItems, cancellationToken);
        }

        /// <summary>
        /// Initializes main menu items (right click)
        /// </summary>
        private void InitializeMenuItems()
        {
            // Advanced
            var advancedMenuRow = new MenuRow
            {
                IsEnabled = () => CHECK_ACCESS() && CHECK_FOR_ACTIVE_LICENSE(),
                Header = Resources.TaskbarMenuAdvanced,
                Children = new List<MenuRow>
                {
                    new MenuRow
                    {
                        // These children set no IsEnabled of their own; the Advanced parent
                        // carries the access and license gate.
                        Header = Resources.TaskbarMenuResetStatistics,
                        Command = ResetStatistics
                    },
                    new MenuRow
                    {
                        Header = Resources.TaskbarMenuResetSettings,
                        Command = OnResetSettings
                    },
                    new MenuRow
                    {
                        Header = Resources.TaskbarMenuLoggingLevel,
                        Children = new List<MenuRow>
                        {
                            new MenuRow
                            {
                                // Exactly one logging row is checked: Default when DebugMode is
                                // false or settings are null, Debug otherwise.
                                Header = Resources.TaskbarMenuLoggingLevelDefault,
                                IsChecked = () => !IsDebugLogLevelEnabled(),
                                Command = () => SetDebugMode(false)
                            },
                            new MenuRow
                            {
                                Header = Resources.TaskbarMenuLoggingLevelDebug,
                                IsChecked = IsDebugLogLevelEnabled,
                                Command = () => SetDebugMode(true)
                            }
                        }
                    },
                    new MenuRow
                    {
                        Header = Resources.TaskbarMenuAdvancedSettings,
                        Command = () =>
                        {
                            App.OpenTab(RouteName.SettingsAdvanced);
                        }
                    },
                    new MenuRow
                    {
                        Header = Resources.TaskbarMenuExportLog,
                        Command = OnExportLogs
                    }
                }
            };
                
            // Replaces the whole row list in one assignment. Headers are strings read from
            // Resources at this point, while IsEnabled, IsVisible, IsChecked and IsBold are
            // delegates re-run each time they are evaluated. Protection and exit commands are
            // submitted to FastThreadPool so the menu click returns before the service call
            // finishes.
            MenuRows = new List<MenuRow>
                       {
                           // buy pro
                           new MenuRow
                           {
                               // Shown only during an active trial and always bold.
                               Header = TaskbarMenuBuyFullVersionText,
                               Command = OpenBuyLink,
                               IsVisible = IS_TRIAL_ACTIVE,
                               IsBold = () => true
                           },
                           // New version available!
                           new MenuRow
                           {
                               Header = Resources.TaskbarMenuNewVersionAvaliable,
                               Command = () =>
                               {
                                   // Routes to Home before restoring the window, so the window
                                   // comes up already on that page.
                                   App.OpenTab(RouteName.Home);
                                   App.RestoreMainWindow();
                               }, // Open SolleNix Update Popup
                               IsVisible = CheckIsAvailableUpdateExist,
                               IsBold = () => true
                           },

                           UPDATE_SEPARATOR,
                           // Open SolleNix
                           new MenuRow
                           {
                               Header = Resources.TaskbarMenuOpenSollenix,
                               IsBold = () => true,
                               IsEnabled = () => true,
                               Command = App.RestoreMainWindow
                               
                           },

                           SEPARATOR,

                           // Enable protection
                           new MenuRow
                           {
                               IsEnabled = CheckForProtectionEnable,
                               Header = Resources.TaskbarMenuEnableProtection,
                               Command = () => FastThreadPool.SubmitTask(App.EnableProtection)
                           },

                           // Pause SolleNix
                           new MenuRow
                           {
                               IsEnabled = CheckForDisableProtection,
                               Header = Resources.TaskbarMenuTemporarilyDisableProtection,
                               Command = () => FastThreadPool.SubmitTask(App.TemporarilyDisableProtection)
                           },

                           // Stop protection
                           new MenuRow
                           {
                               IsEnabled = CheckForDisableProtection,
                               Header = Resources.TaskbarMenuDisableProtection,
                               Command = () => FastThreadPool.SubmitTask(App.DisableProtection)
                           },

                           SEPARATOR,

                           // Settings
                           new MenuRow
                           {
                               IsEnabled = () => CHECK_ACCESS() && CHECK_FOR_ACTIVE_LICENSE(),
                               Header = Resources.TaskbarMenuSettings,
                               Command = () => { App.OpenTab(RouteName.Settings); }
                           },

                           // Tools
                           new MenuRow
                           {
                               IsEnabled = () => CHECK_ACCESS() && CHECK_FOR_ACTIVE_LICENSE(),
                               Header = Resources.TaskbarMenuTools,
                               Children = new List<MenuRow>
                               {
                                   // Open Log
                                   new MenuRow
                               {
                                   // Both rule editor rows below use the user filter id and differ
                                   // only by subscription type, Standard versus Dns.
                                   Header = Resources.TaskbarMenuOpenFilteringLog,
                                   Command = App.ShowFilteringLog
                               },
                                   // Open "Your rules"
                                   new MenuRow
                                   {
                                       Header = Resources.TaskbarMenuOpenFilterEditor,
                                       Command = () =>
                                       {
                                           App.ShowRulesEditor(RustConstants.UserFilterId, FilterSubscriptionType.Standard);
                                       }
                                   },
                                   // Open "Your BlockList DNS Rules"
                                   new MenuRow
                                   {
                                       Header = Resources.TaskbarMenuOpenDnsEditor,
                                       Command = () =>
                                       {
                                           App.ShowRulesEditor(RustConstants.UserFilterId, FilterSubscriptionType.Dns);
                                       }
                                   }
                               }
                           },

                           advancedMenuRow,

                           SEPARATOR,

                           // Check for update
                           new MenuRow
                           {
                               Header = Resources.TaskbarMenuCheckFilterUpdate,
                               IsEnabled = () => CHECK_CONNECTION_ACCESS_AND_UPDATE_IN_PROGRESS() && CHECK_FOR_ACTIVE_LICENSE(),
                               Command = App.ShowFilterExtensionUpdateNotificationForTray
                           },
                           new MenuRow
                           {
                               Header = Resources.TaskbarMenuCheckUpdate,
                               IsEnabled = () => CHECK_ACCESS() && CHECK_FOR_ACTIVE_LICENSE(),
                               Command = App.ShowProgramUpdateNotificationForTray
                           },

                           SEPARATOR,

                           // Last popup message
                           new MenuRow
                           {
                               Header = Resources.TaskbarMenuLastPopupMessage,
                               Command = App.ShowLastPopupMessage,
                               IsEnabled = CheckIsPossibleToShowLastPopup
                           },

                           // Support
                           new MenuRow
                           {
                               Header = Resources.TaskbarMenuSupport,
                               Command = () => App.OpenTab(RouteName.SettingsSupport)
                           },
                           // About
                           new MenuRow
                           {
                               Header = Resources.TaskbarMenuAbout,
                               Command = () => App.OpenTab(RouteName.SettingsAbout)
                           },
                           // Exit
                           SEPARATOR,

                           // Exit without stopping protection
                           new MenuRow
                           {
                               IsEnabled = () => ClientServiceLocator.IsConnected,
                               Header = Resources.TaskbarMenuExitWithoutStop,
                               Command = () => FastThreadPool.SubmitTask(() => m_ClientAppStateControlService.CloseApp(false, true))
                           },

                           // Exit from application
                           new MenuRow
                           {
                               IsEnabled = CHECK_EXIT_ALLOWANCE,
                               Header = Resources.TaskbarMenuExit,
                               Command = () => FastThreadPool.SubmitTask(() =>
                               {
                                   // Reads the connection state when the task runs, not when the
                                   // menu was built, and passes it as CloseApp's first argument;
                                   // the exit-without-stop row always passes false there.
                                   var isConnected = ClientServiceLocator.IsConnected;
                                   m_ClientAppStateControlService.CloseApp(isConnected, true);
                               })
                           },
                       };
            
        }
        
        /// <summary>
        /// No-op when DebugMode already equals the request. Turning debug off writes the flag and
        /// saves it through the storage; turning it on leaves the flag alone here, restores the
        /// main window, publishes ClientLogLevelChangedToVerboseInTrayMessage on the hub and
        /// reloads the general settings storage. Both paths end with UpdateStatus so the checked
        /// logging rows refresh.
        /// </summary>
        private void SetDebugMode(bool isDebug)
        {
            var settings = m_SettingsService.GeneralSettings;

            if (settings.DebugMode == isDebug)
                return;

            if (isDebug == false)
            {
                // Mutates the object returned by GeneralSettings before handing it to the storage.
                settings.DebugMode = isDebug;
                m_GeneralSettingsStorage.SaveValue(settings);
                UpdateStatus(null, null);
                return;
            }

            // Send a message to Sciter
            var message = new ClientLogLevelChangedToVerboseInTrayMessage();

            // The main window is restored before the message is published.
            App.RestoreMainWindow();
            ClientServiceLocator.IoC.Resolve<TinyMessenger.ITinyMessengerHub>().Publish(message);
            m_GeneralSettingsStorage.Reload();

            UpdateStatus(null, null);
        }

        /// <summary>
        /// Null settings count as default logging.
        /// </summary>
        private bool IsDebugLogLevelEnabled() => m_SettingsService.GeneralSettings?.DebugMode ?? false;

        /// <summary>
        /// Statistics are cleared only after the user confirms with OK; Cancel leaves them
        /// untouched. Both dialogs are owned by the application's main window.
        /// </summary>
        private void ResetStatistics()
        {
            // show dialog
            if (MessageBoxEx.Show(Resources.TaskbarMenuResetStatisticsTitle,
                    Resources.TaskbarMenuResetStatisticsDescription,
                    MessageBoxButton.OKCancel, System.Windows.Application.Current.MainWindow) == MessageBoxResult.OK)
            {
                m_ClientStatisticService.ClearStatistics();

                MessageBoxEx.Show(Resources.TaskbarMenuResetStatisticsSuccessTitle,
                Resources.TaskbarMenuResetStatisticsSuccessDescription,
                MessageBoxButton.OK, System.Windows.Application.Current.MainWindow);
            }
        }
        #endregion

        #region Overridden methods

        /// <summary>
        /// Update icon and tooltip. Use <see cref="ThrottleEvent.Throttle"/> method to process repeats
        /// </summary>
        public void UpdateIcon()
        {
            // Does not redraw immediately: the request goes to ThrottleEvent.Throttle under
            // UPDATE_ICON_THROTTLE_KEY with a one-second delay, and the throttled action marshals
            // UpdateIconInternal to the UI thread at Normal priority. The event handlers in this
            // class that change the icon come through here.
            ThrottleEvent.Throttle(UPDATE_ICON_THROTTLE_KEY,
                () => WpfUtils.RunOnUiThread(UpdateIconInternal, false, false, DispatcherPriority.Normal),
                UPDATE_ICON_THROTTLE_DELAY);
        }

        /// <summary>
        /// Updates tray icon and tooltip
        /// </summary>
        private void UpdateIconInternal()
        {
            // Skips the redraw during shutdown so the icon is not touched while the client exits.
            if (ClientServiceLocator.IsExiting)
            {
                Logger.Verbose("Tray icon was not updated, as application is exiting");
                return;
            }

            try
            {
                Logger.InfoBeforeCall("Method: \"{MethodName}\"; Invoker name: \"{InvokerName}\";", "UpdateIconInternal", "UpdateIcon");

                // The first-load flag, the icon and the tooltip change under one lock so two runs
                // cannot mix the icon of one state with the tooltip of another.
                lock (m_IconSyncRoot)
                {
                    // From now on OnThemeChanged also redraws the icon.
                    m_IsFirstLoad = false;
                    var iconName = GetIconResourceName();

                    // The icon may not exist yet; SetNotifyIconText makes the same null check.
                    if (NotifyIcon != null)
                        NotifyIcon.Icon = GetIconByResourceName(iconName);

                    // Update a tooltip
                    SetNotifyIconText(NotifyIcon, TaskbarTooltip);
                }

                // Menu rows are refreshed after the icon, outside the lock.
                UpdateStatus(null, null);

            }
            catch (Exception ex)
            {
                // Any exception, including the length check in SetNotifyIconText, is logged and
                // swallowed so the after-call log still runs.
                Logger.Error("Error in UpdateIconInternal(): {Error}.", ex);
            }

            Logger.InfoAfterCall("Method: \"{MethodName}\"; Invoker name: \"{InvokerName}\";", "UpdateIconInternal", "UpdateIcon");
        }
        
        /// <summary>
        /// base.SubscribeToEvents runs first; then change sources are wired to a redraw or a status
        /// refresh, the cached state is seeded, the tooltip timer starts and the theme is applied
        /// once.
        /// </summary>
        protected override void SubscribeToEvents()
        {
            base.SubscribeToEvents();

            NotifyIcon.MouseClick += ShowMainWindowHandler;
            m_UpdateService.PropertyChanged += UpdateIcon;
            m_ClientUserPreferencesService.OnThemeChanged += OnThemeChanged;
            m_SettingsService.PropertyChanged += UpdateStatus;
            m_ClientAccessService.PropertyChanged += UpdateStatus;
            m_ExtensionService.PropertyChanged += UpdateStatus;
            m_ClientFilterSubscriptionService.PropertyChanged += UpdateStatus;
            m_ProtectionStateResultStorage.Reloaded += OnProtectionStateResultUpdated;

            // Seeds the cache before the menu predicates read it; later values come from
            // OnProtectionStateResultUpdated.
            m_ProtectionState = GetProtectionState();

            // System.Timers.Timer raises Elapsed on a thread-pool thread when no
            // SynchronizingObject is set, so OnLastFilterUpdateTimerTick runs off the UI thread.
            m_FilterLastTimeUpdateTimer = new Timer { Interval = TOOLTIP_UPDATE_INTERVAL_MS };
            m_FilterLastTimeUpdateTimer.Elapsed += OnLastFilterUpdateTimerTick;
            m_FilterLastTimeUpdateTimer.Start();

            SystemEvents.PowerModeChanged += OnPowerChanged;
            SystemEvents.SessionSwitch += SystemEventsOnSessionSwitch;

            m_ClientFilterSubscriptionService.LastFilterUpdateTimeUpdated += OnLastFilterUpdateTimeUpdated;

            // Applies the renderer immediately; while m_IsFirstLoad is still true this does not
            // touch the icon.
            OnThemeChanged();
        }
            
        /// <summary>
        /// Goes through the throttled UpdateIcon, so both the icon and the tooltip are rebuilt with
        /// the new time.
        /// </summary>
        private void OnLastFilterUpdateTimeUpdated(object sender, EventArgs e)
        {
            // Update a tooltip
            UpdateIcon();
        }

        private void SystemEventsOnSessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            // Only unlock and logon request a redraw; other switch reasons such as lock or logoff
            // are ignored.
            if (e.Reason != SessionSwitchReason.SessionUnlock && e.Reason != SessionSwitchReason.SessionLogon)
                return;

            Logger.Verbose("OnSessionChange: session state was changed.");
            UpdateIcon();
        }

        private void OnPowerChanged(object sender, PowerModeChangedEventArgs e)
        {
            // Every mode except Suspend, for example Resume or StatusChange, requests a redraw.
            if (e.Mode == PowerModes.Suspend)
            {
                // just ignore
                return;
            }

            Logger.Verbose("PowerMode was changed");
            UpdateIcon();
        }

        /// <summary>
        /// base.UnsubscribeFromEvents runs first, then handlers attached in SubscribeToEvents are
        /// detached.
        /// </summary>
        protected override void UnsubscribeFromEvents()
        {
            base.UnsubscribeFromEvents();

            NotifyIcon.MouseClick -= ShowMainWindowHandler;
            m_UpdateService.PropertyChanged -= UpdateIcon;
            m_ClientUserPreferencesService.OnThemeChanged -= OnThemeChanged;
            m_SettingsService.PropertyChanged -= UpdateStatus;
            m_ClientAccessService.PropertyChanged -= UpdateStatus;
            m_ExtensionService.PropertyChanged -= UpdateStatus;
            m_ClientFilterSubscriptionService.PropertyChanged -= UpdateStatus;
            // m_FilterLastTimeUpdateTimer exists only after SubscribeToEvents has run.
            m_FilterLastTimeUpdateTimer.Elapsed -= OnLastFilterUpdateTimerTick;

            SystemEvents.PowerModeChanged -= OnPowerChanged;
            SystemEvents.SessionSwitch -= SystemEventsOnSessionSwitch;

            m_ClientFilterSubscriptionService.LastFilterUpdateTimeUpdated -= OnLastFilterUpdateTimeUpdated;
        }
        
        /// <summary>
        /// Static because it reads no instance state.
        /// </summary>
        private static void ShowMainWindowHandler(object sender, MouseEventArgs eventArgs)
        {
            // MouseButtons is a flags enum, so the Left bit is tested rather than comparing for
            // equality.
            if ((eventArgs.Button & MouseButtons.Left) == 0)
            {
                Logger.Verbose("Taskbar icon is clicked, but it's not left mouse button - skipping.");
                return;
            }
            // The 100 ms wait happens on a pool thread so the click handler returns at once; the
            // restore itself is marshaled back to the UI thread.
            FastThreadPool.SubmitTask(delegate
            {
                Thread.Sleep(100);
                WpfUtils.RunOnUiThread(App.RestoreMainWindow, false, false, DispatcherPriority.Normal);
            });

            Logger.Info($"Finished - {nameof(ShowMainWindowHandler)}");
        }

        /// <summary>
        /// Sets notify icon text
        /// </summary>
        /// <param name="notify"><see cref="NotifyIcon"/> object</param>
        /// <param name="text">Tooltip text</param>
        private static void SetNotifyIconText(NotifyIcon notify, string text)
        {
            // A missing icon is silently skipped.
            if (notify == null)
                return;

            // Text of 128 characters or more throws ArgumentOutOfRangeException, so callers must
            // keep the tooltip to 127 characters.
            if (text.Length >= 128)
                throw new ArgumentOutOfRangeException("Text limited to 127 characters.");
            var type = typeof(NotifyIcon);
            // Writes NotifyIcon's non-public "text" field directly instead of the public Text
            // property; if the field is not found, nothing is written and no error is raised.
            var fieldInfo = type.GetField("text", BindingFlags.Instance | BindingFlags.NonPublic);
            fieldInfo?.SetValue(notify, text);

            // This forces it to update, the next time it's displayed.
            var fieldInfo2 = type.GetField("added", BindingFlags.Instance | BindingFlags.NonPublic);
            // Only when the non-public "added" field reads true is the non-public UpdateIcon
            // invoked with true to push the new text; otherwise only the field changes.
            if (fieldInfo2 != null && (bool)fieldInfo2.GetValue(notify))
                type.GetMethod("UpdateIcon", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(notify, new object[] { true });
        }

        /// <summary>
        /// Connected: three lines of name, version and optional trial suffix, then protection text,
        /// then last filter update text. Disconnected or on any exception: name and version only.
        /// The result goes to SetNotifyIconText, so it must stay under 128 characters.
        /// </summary>
        protected override string TaskbarTooltip
        {
            get
            {
                try
                {
                    if (ClientServiceLocator.IsConnected)
                    {
                        // Error, Disabled, Unknown and NoConnection all read as disabled; any
                        // other state, such as Enabled, reads as enabled.
                        var protectionState = GetProtectionState();

                        // Initialize enablement status text
                        var enableText = protectionState == ProtectionState.Error
                                         || protectionState == ProtectionState.Disabled
                                         || protectionState == ProtectionState.Unknown
                                         || protectionState == ProtectionState.NoConnection 
                            ? Resources.MainWindowProtectionDisabled : Resources.MainWindowProtectionEnabled;

                        // Initialize status update text
                        var lastUpdateText = "";
                        // DateTime.MinValue means no update time is known; the third line then
                        // stays empty, leaving a trailing line break.
                        if (m_SubscriptionService.LastFilterUpdateTime != DateTime.MinValue)
                        {
                            var converter = new Sollenix.Formatters.TimeSpanConverter();
                            // TimeSpanConverter is called with null target type, parameter and
                            // culture, and its result fills the resource's format placeholder.
                            lastUpdateText = string.Format(Resources.MainWindowFiltersWereUpdated, converter.Convert(m_SubscriptionService.LastFilterUpdateTime, null, null, null));
                        }

                        // During an active trial a space and DAYS_LEFT are appended to the first
                        // line; otherwise nothing.
                        var trialModeText = IS_TRIAL_ACTIVE() ? " " + ServiceCaptions.DAYS_LEFT : string.Empty;

                        // Build tooltip
                        var tooltip = Resources.TaskbarMenuSolleNix + ApplicationUtils.ShownVersion + trialModeText + Environment.NewLine + enableText +
                                      Environment.NewLine + lastUpdateText;

                        return tooltip;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure falls through to the short name-and-version tooltip.
                    Logger.Warn("Error while getting a statistics object: {0}", ex);
                }

                return Resources.TaskbarMenuSolleNix + ApplicationUtils.ShownVersion;
            }
        }

        /// <summary>
        /// Updates menu rows according to <re see="UpdateStatus"/> throttling event
        /// </summary>
        /// <param name="sender"><see cref="object"/> value</param>
        /// <param name="e"><see cref="PropertyChangedEventArgs"/> value</param>
        private void UpdateStatus(object sender, PropertyChangedEventArgs e)
        {
            // Sender and arguments are ignored; any PropertyChanged from the subscribed services,
            // whatever the property name, requests a throttled status refresh.
            UpdateStatusThrottle();
        }

        /// <summary>
        /// Updates language
        /// </summary>
        public void UpdateLanguage()
        {
            // Only requests a throttled status refresh; the headers assigned in
            // InitializeMenuItems are not re-read here.
            UpdateStatusThrottle();
        }

        private bool CheckIsPossibleToShowLastPopup()
        {
            // Requires both access and the popup manager's permission to show the last popup.
            return CHECK_ACCESS() && m_TrayPopupManager.IsPossibleToShowLastPopup;
        }

        private static bool CheckIsAvailableUpdateExist()
        {
            // Static because UPDATE_SEPARATOR's static initializer references it; false without
            // access, otherwise true as soon as CurrentUpdateInfo carries a Version.
            if (!CHECK_ACCESS())
                return false;

            return m_UpdateService.CurrentUpdateInfo?.Version != null;
        }
        
        private void OnExportLogs()
        {
            // Log export and settings reset are not done here; both pass EmptyValue.Instance to
            // the action-invoked callback service.
            m_ActionInvokedCallbackService.OnExportLogsInvoked(EmptyValue.Instance);
        }

        private void OnResetSettings()
        {
            m_ActionInvokedCallbackService.OnResetSettingsToDefaultInvoked(EmptyValue.Instance);
        }

        private static void OpenBuyLink()
        {
            // Opens the purchase link from ForwardLinks in the browser.
            BrowserUtils.OpenBrowser(ForwardLinks.PurchaseTrayMenuLink);
        }

        #endregion
    }
}
