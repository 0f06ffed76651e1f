/*
 * Builds and maintains the system tray icon, its tooltip and its context menu for the client. The
 * constructor stores the client services, then calls OnInitializeSuccess. InitializeMenuItems
 * declares each menu row with delegates for visibility, enabled state and command; static
 * Func<bool> predicates built in the static constructor query the service locator each time they
 * run. SubscribeToEvents wires service, theme and view-model events. Protection changes redraw the
 * icon and tooltip, other property changes schedule a throttled refresh of row states on the UI
 * thread, and a 3-second timer keeps the tooltip text current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using Sollenix.Commons.Application;
using Sollenix.Global.Model.Application;
using Sollenix.Global.Model.License;
using Sollenix.UI;
using Sollenix.UI.Converters;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.ViewModel;
using Sollenix.ViewModel.Dialogs;
using SolleNix.Updater;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Threading;
using SolleNix.Utils.UI.Tray;
using SolleNix.Utils.UI.Wpf;
using GeneralSettings;

namespace Sollenix.Helpers
{
    public class TaskbarMenu : TaskBarMenuBase
    {
        /// <summary>
        /// Static, so every construction overwrites it; SubscribeToEvents and UnsubscribeFromEvents
        /// attach to and detach from whichever view model was passed last.
        /// </summary>
        private static MainWindowViewModel MainViewModel { get; set; }

        /// <summary>
        /// The predicates below are assigned in the static constructor and evaluated each time row
        /// states are refreshed, so they reflect the current connection, access, protection and
        /// license state rather than values captured at startup.
        /// </summary>
        private static readonly Func<bool> CanUpdateFilters;

        private static readonly Func<bool> IsAccessAllowed;

        private static readonly Func<bool> CanEnableProtection;

        private static readonly Func<bool> CanDisableProtection;

        private static readonly Func<bool> IsLicenseValid;

        private static readonly Func<bool> CanExit;

        /// <summary>
        /// One shared instance placed at several positions in MenuRows; the "-" header marks it as
        /// a divider.
        /// </summary>
        private static readonly MenuRow SeparatorMenu;

        /// <summary>
        /// Throttle span in seconds for ScheduleItemsStatusUpdate, set to 2 in the static
        /// constructor.
        /// </summary>
        private static readonly int UpdateStatusThrottleSeconds;

        /// <summary>
        /// Key shared by every call to ThrottleEvent.Throttle here, so all property-change sources
        /// feed one throttled update rather than one each.
        /// </summary>
        private static readonly string UpdateStatusThrottleKey;

        /// <summary>
        /// Divider shown under the new-version row; unlike SeparatorMenu it has its own visibility
        /// check on the pending update.
        /// </summary>
        private static readonly MenuRow UpdateSeparatorMenu;

        protected override string TaskbarTooltip
        {
            get
            {
                try
                {
                    // Without a service connection the tooltip falls back to product name and
                    // version, the same text the catch block returns.
                    if (!ClientServiceLocator.IsConnected)
                    {
                        return "SolleNix " + ApplicationUtils.ShownVersion;
                    }

                    var status = Resources.MainWindowProtectionEnabled;

                    // Only states outside these four (for example Enabled) leave the "protection
                    // enabled" text; the transitional Enabling state is reported as disabled here
                    // even though UpdateIcon shows the working icon for it.
                    if (_protectionService.State == ProtectionState.Error ||
                        _protectionService.State == ProtectionState.Disabled ||
                        _protectionService.State == ProtectionState.Enabling ||
                        _protectionService.State == ProtectionState.Disabling)
                    {
                        status = Resources.MainWindowProtectionDisabled;
                    }

                    // DateTime.MinValue means filters were never updated, giving an empty third
                    // line; otherwise TimeSpanConverter turns the last update time into relative
                    // text inside the localized format string.
                    var filteringDate = _subscriptionService.LastFilterUpdateTime == DateTime.MinValue ?
                        "" : string.Format(Resources.MainWindowFiltersWereUpdated, new TimeSpanConverter().Convert(_subscriptionService.LastFilterUpdateTime, null, null, null));

                    // Produces three CRLF-separated lines: product and version, protection status,
                    // filter update text. The result must stay under 128 characters or
                    // SetTooltipText throws.
                    return $"SolleNix {ApplicationUtils.ShownVersion}\r\n{status}\r\n{filteringDate}";
                }
                catch (Exception ex)
                {
                    Logger.Warn("Can't get tooltip for taskbar. Error:{0}", ex);
                    return "SolleNix " + ApplicationUtils.ShownVersion;
                }
            }
        }

        public void UpdateIcon()
        {
            try
            {
                // SyncRoot is also taken by OnTooltipTimerTick, so icon swaps and tooltip writes
                // from event threads and the timer never interleave on the NotifyIcon.
                lock (SyncRoot)
                {
                    switch (_protectionService.State)
                    {
                        case ProtectionState.Enabled:
                        case ProtectionState.Enabling:
                            // A known update version switches the running icon to the update
                            // variant, e.g. Enabled with CurrentUpdateInfo.Version set shows
                            // "IconUpdateTaskbar"; with no update info it shows "IconWorkTaskbar".
                            NotifyIcon.Icon = GetIconByResourceName(_updateService.CurrentUpdateInfo?.Version != null ? "IconUpdateTaskbar" : "IconWorkTaskbar");
                            break;
                        case ProtectionState.Disabling:
                        case ProtectionState.Disabled:
                            NotifyIcon.Icon = GetIconByResourceName("IconPauseTaskbar");
                            break;
                        case ProtectionState.Error:
                            NotifyIcon.Icon = GetIconByResourceName("IconWarningTaskbar");
                            break;
                    }

                    // The tooltip is rewritten together with the icon so both describe the same
                    // state; an oversized tooltip throws here and is logged by the catch below.
                    SetTooltipText(NotifyIcon, TaskbarTooltip);
                }

                // Runs outside the lock; menu row states are refreshed through the throttle rather
                // than directly.
                ScheduleItemsStatusUpdate(null, null);
            }
            catch (Exception ex)
            {
                Logger.Error("Error while updating icon: {0}", ex);
            }
        }

        /// <summary>
        /// Signature adapter for PropertyChanged on the protection service; any property change
        /// triggers a full icon refresh.
        /// </summary>
        private void UpdateIcon(object sender, PropertyChangedEventArgs e)
        {
            UpdateIcon();
        }

        /// <summary>
        /// Signature adapter for the update service's StateChanged event.
        /// </summary>
        private void UpdateIcon(object sender, EventArgs e)
        {
            UpdateIcon();
        }

        /// <summary>
        /// Theme events may arrive off the UI thread, so the renderer is swapped through the
        /// dispatcher.
        /// </summary>
        private void OnThemeChanged(object sender, EventArgs e)
        {
            WpfUtils.RunOnUiThread(UpdateRenderer, false, false, DispatcherPriority.Normal);
        }

        private void UpdateRenderer()
        {
            // A new TrayMenuRenderer is created on every theme change, so the menu picks up the
            // new theme.
            ContextMenuStrip.Renderer = new TrayMenuRenderer();
        }

        private void OnTooltipTimerTick(object sender, EventArgs e)
        {
            // Periodic refresh so relative text such as the filter update time does not go stale
            // while the tooltip stays unchanged otherwise.
            lock (SyncRoot)
            {
                SetTooltipText(NotifyIcon, TaskbarTooltip);
            }
        }

        private void ScheduleItemsStatusUpdate(object sender, PropertyChangedEventArgs e)
        {
            // Sender and arguments are ignored; every caller, including UpdateIcon with nulls,
            // funnels into the same throttled UpdateItemsStatusOnUi call.
            ThrottleEvent.Throttle(UpdateStatusThrottleKey, UpdateItemsStatusOnUi, TimeSpan.FromSeconds(UpdateStatusThrottleSeconds));
        }

        private void UpdateItemsStatusOnUi()
        {
            // The throttled callback is marshalled to the UI thread before UpdateItemsStatus runs.
            WpfUtils.RunOnUiThread(UpdateItemsStatus, false, false, DispatcherPriority.Normal);
        }

        private bool CanShowLastPopup()
        {
            // Access is checked first, so a user without access never gets the popup row enabled
            // even when a popup is stored.
            if (!IsAccessAllowed())
            {
                return false;
            }

            return _trayPopupManager.IsPossibleToShowLastPopup;
        }

        private bool IsNewVersionVisible()
        {
            if (!IsAccessAllowed())
            {
                return false;
            }

            var update = _updateService.CurrentUpdateInfo;
            // A null update info or a null version both hide the row.
            return update?.Version != null;
        }

        private static bool CanAccess()
        {
            // Stricter than IsAccessAllowed: also requires a live connection and a registered
            // protection service, which CanEnableProtection and CanDisableProtection resolve right
            // after this returns true.
            if (!ClientServiceLocator.IsConnected ||
                !ClientServiceLocator.IoC.CanResolve<IClientProtectionService>() ||
                !ClientServiceLocator.IoC.CanResolve<IClientAccessService>())
            {
                return false;
            }

            return ClientServiceLocator.IoC.Resolve<IClientAccessService>().CheckAccess(null);
        }

        private static void MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Flags test: any double click that does not include the left button is ignored and
            // logged, not only a right-button one.
            if ((e.Button & System.Windows.Forms.MouseButtons.Left) == 0)
            {
                Logger.Verbose("Right button is pressed");
                return;
            }

            // Work goes to the thread pool, which waits 100 ms and then shows the main window on
            // the UI thread, so the tray handler returns immediately; the log line below can be
            // written before the window appears.
            FastThreadPool.SubmitTask(() =>
            {
                Thread.Sleep(100);
                WpfUtils.RunOnUiThread(App.ShowMainWindow, true, true, DispatcherPriority.Normal);
            });

            Logger.Info("Open the main window from the tray, double click");
        }

        private static void SetTooltipText(System.Windows.Forms.NotifyIcon notifyIcon, string text)
        {
            if (notifyIcon == null)
            {
                return;
            }

            // Texts of 128 characters or more throw ArgumentOutOfRangeException, so callers must
            // keep the tooltip at 127 characters or fewer.
            if (text.Length >= 128)
            {
                throw new ArgumentOutOfRangeException("Text limited to 127 characters");
            }

            var type = typeof(System.Windows.Forms.NotifyIcon);

            // Writes the NotifyIcon's private "text" field by reflection instead of the public
            // Text property; if the field is not found the text is silently left unchanged.
            var textField = type.GetField("text", BindingFlags.Instance | BindingFlags.NonPublic);
            if (textField != null)
            {
                textField.SetValue(notifyIcon, text);
            }

            var added = type.GetField("added", BindingFlags.Instance | BindingFlags.NonPublic);
            if (added == null) return;
            // The shell icon is only refreshed when the private "added" flag says it is already in
            // the tray; otherwise the stored text is picked up later.
            if (!(bool)added.GetValue(notifyIcon)) return;

            var method = type.GetMethod("UpdateIcon", BindingFlags.Instance | BindingFlags.NonPublic);
            if (method != null)
            {
                // Calls the private UpdateIcon(true) so the shell receives the new tooltip text
                // immediately.
                method.Invoke(notifyIcon, new object[] { true });
            }
        }

        static TaskbarMenu()
        {
            // Refers to IsAccessAllowed before that field is assigned below; this works because
            // the lambda only runs after the static constructor has finished.
            CanUpdateFilters = () =>
            {
                var isAccessAllowed = IsAccessAllowed();

                // Returns false when either service is not registered yet, so the row stays
                // disabled during startup.
                if (!ClientServiceLocator.IoC.CanResolve<IClientUserscriptService>() ||
                    !ClientServiceLocator.IoC.CanResolve<IClientFilterSubscriptionService>())
                {
                    return false;
                }

                var userscriptService = ClientServiceLocator.IoC.Resolve<IClientUserscriptService>();
                var subscriptionService = ClientServiceLocator.IoC.Resolve<IClientFilterSubscriptionService>();

                if (!isAccessAllowed || userscriptService.IsUpdateInProcess)
                {
                    return false;
                }

                // Filters can be updated only when access is allowed and neither the userscript
                // nor the subscription update is running.
                return !subscriptionService.IsUpdateInProcess;
            };

            IsAccessAllowed = () =>
            {
                // Only checks service registration, not the connection; CanAccess adds the
                // connection check for protection rows.
                if (!ClientServiceLocator.IoC.CanResolve<IClientAccessService>())
                {
                    return false;
                }

                return ClientServiceLocator.IoC.Resolve<IClientAccessService>().CheckAccess(null);
            };

            CanEnableProtection = () =>
            {
                if (!CanAccess())
                {
                    return false;
                }

                var state = ClientServiceLocator.IoC.Resolve<IClientProtectionService>().State;
                // Enabling is allowed from Disabled or Error only; Enabled and both transitional
                // states keep the row disabled, so a second enable cannot be queued
                // mid-transition.
                var canEnable = state != ProtectionState.Enabled &&
                                state != ProtectionState.Disabling &&
                                state != ProtectionState.Enabling;
                // A blocked license disables the row even when the state would allow enabling.
                var isLicenseBlocked = LicenseHelper.IsLicenseBlocked(ClientServiceLocator.IoC.Resolve<IClientLicenseService>().LicenseInfo.Status);

                return canEnable && !isLicenseBlocked;
            };

            CanDisableProtection = () =>
            {
                if (!CanAccess())
                {
                    return false;
                }

                // Both disable rows (temporary and full) share this predicate, so they are enabled
                // only in the Enabled state with an unblocked license.
                var isEnabled = ClientServiceLocator.IoC.Resolve<IClientProtectionService>().State == ProtectionState.Enabled;
                var isLicenseBlocked = LicenseHelper.IsLicenseBlocked(ClientServiceLocator.IoC.Resolve<IClientLicenseService>().LicenseInfo.Status);

                return isEnabled && !isLicenseBlocked;
            };

            IsLicenseValid = () =>
            {
                if (!CanAccess())
                {
                    return false;
                }

                return !LicenseHelper.IsLicenseBlocked(ClientServiceLocator.IoC.Resolve<IClientLicenseService>().LicenseInfo.Status);
            };

            CanExit = () =>
            {
                // With no connection the user can always exit; once connected, exiting needs
                // access rights.
                if (!ClientServiceLocator.IsConnected)
                {
                    return true;
                }

                return IsAccessAllowed();
            };

            SeparatorMenu = new MenuRow { Header = "-" };

            UpdateStatusThrottleSeconds = 2;

            UpdateStatusThrottleKey = "TaskbarUpdateStatus";

            // The visibility lambda reads the static _updateService, which the instance
            // constructor assigns before the menu is evaluated.
            UpdateSeparatorMenu = new MenuRow
            {
                Header = "-",
                IsVisible = () =>
                {
                    var update = _updateService.CurrentUpdateInfo;
                    return update?.Version != null;
                }
            };
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public TaskbarMenu(MainWindowViewModel mainWindowModel, TrayPopupManager trayPopupManager, Sollenix.UI.Service.IClientSettingsService settingsService, IClientUpdateService updateService, IClientProtectionService protectionService, IClientAccessService clientAccessService, IClientFilterSubscriptionService subscriptionService, IClientUserscriptService userscriptService, IClientFilterSubscriptionService clientFilterSubscriptionService) : base(trayPopupManager)
        {
            // Every service field must be assigned before OnInitializeSuccess, since the menu
            // predicates and event subscriptions read them.
            _trayPopupManager = trayPopupManager;
            _settingsService = settingsService;
            _updateService = updateService;
            _protectionService = protectionService;
            _accessService = clientAccessService;
            _subscriptionService = subscriptionService;
            _userscriptService = userscriptService;
            _userscriptsSubscriptionService = clientFilterSubscriptionService;
            MainViewModel = mainWindowModel;
            OnInitializeSuccess();
        }

        protected override void InitializeMenuItems()
        {
            // Settings are fetched once; all logging and advanced commands below act on this
            // captured object.
            var generalSettings = App.GetSettingsViewModel().GetGeneralSettings();

            // Two mutually exclusive checked rows backed by one flag; each command writes only
            // when the value actually changes, so clicking the already-checked row does nothing.
            var logginLevelMenu = new MenuRow
            {
                Header = Resources.TaskbarMenuLoggingLevel,
                Children = new List<MenuRow>
                {
                    new MenuRow
                    {
                        Header = Resources.TaskbarMenuLoggingLevelDefault,
                        IsChecked = () => !generalSettings.IsDebugMode,
                        Command = () =>
                        {
                            if (generalSettings.IsDebugMode)
                            {
                                generalSettings.IsDebugMode = false;
                            }
                        }
                    },
                    new MenuRow
                    {
                        Header = Resources.TaskbarMenuLoggingLevelDebug,
                        IsChecked = () => generalSettings.IsDebugMode,
                        Command = () =>
                        {
                            if (!generalSettings.IsDebugMode)
                            {
                                generalSettings.IsDebugMode = true;
                            }
                        }
                    }
                }
            };

            var advancedMenuItems = new MenuRow
            {
                IsEnabled = () => IsAccessAllowed() && IsLicenseValid(),
                Header = Resources.TaskbarMenuAdvanced,
                Children = new List<MenuRow>
                {
                    new MenuRow
                    {
                        Header = Resources.TaskbarMenuResetStatistics,
                        Command = () =>
                        {
                            generalSettings.ResetStatistics();
                        }
                    },
                    new MenuRow
                    {
                        Header = Resources.TaskbarMenuResetSettings,
                        Command = () =>
                        {
                            generalSettings.ResetSettings();
                        }
                    },
                    logginLevelMenu,
                    new MenuRow
                    {
                        Header = Resources.TaskbarMenuAdvancedSettings,
                        Command = () =>
                        {
                            // Opens the advanced settings dialog with the static settings service,
                            // so it uses the last one passed to the constructor.
                            App.ShowInnerDialogView(new AdvancedSettingsEditDialogViewModel(null, null, _settingsService), true);
                        }
                    },
                    new MenuRow
                    {
                        Header = Resources.TaskbarMenuExportLog,
                        Command = () =>
                        {
                            generalSettings.ExportLog();
                        }
                    }
                }
            };

            var ts = new MenuRow
            {
                Header = Resources.TaskbarMenuNewVersionAvaliable,
                Command = () =>
                {
                    _updateService.StartUpdate();
                },
                IsVisible = IsNewVersionVisible,
                Bold = true
            };

            MenuRows = new List<MenuRow>
            {
                ts,

                UpdateSeparatorMenu,

                new MenuRow
                {
                    Header = Resources.TaskbarMenuOpenSollenix,
                    Command = App.ShowMainWindow,
                    Bold = true,
                    IsEnabled = () => true
                },

                SeparatorMenu,

                new MenuRow { IsEnabled = CanEnableProtection, Header = Resources.TaskbarMenuEnableProtection, Command = () =>
                {
                    // Protection commands are sent to the thread pool so the menu click does not
                    // block on the service call.
                    FastThreadPool.SubmitTask(App.EnableProtection);
                } },

                new MenuRow { IsEnabled = CanDisableProtection, Header = Resources.TaskbarMenuTemporarilyDisableProtection, Command = () =>
                {
                    FastThreadPool.SubmitTask(App.TemporarilyDisableProtection);
                } },

                new MenuRow { IsEnabled = CanDisableProtection, Header = Resources.TaskbarMenuDisableProtection, Command = () =>
                {
                    FastThreadPool.SubmitTask(App.DisableProtection);
                } },

                SeparatorMenu,

                new MenuRow { IsEnabled = () => IsAccessAllowed() && IsLicenseValid(), Header = Resources.TaskbarMenuSettings, Command = () =>
                {
                    App.ShowSettingsTab("SettingsGeneral");
                } },

                new MenuRow { IsEnabled = () => IsAccessAllowed() && IsLicenseValid(), Header = Resources.TaskbarMenuTools, Children = new List<MenuRow>
                {
                    new MenuRow{Header = Resources.TaskbarMenuOpenFilteringLog, Command = App.ShowFilteringLog},
                    new MenuRow{Header = Resources.TaskbarMenuOpenFilterEditor, Command = () =>
                    {
                        // The two editor rows call ShowRulesEditor with different arguments: (0,
                        // false) for the filter editor and (200000, true) for the DNS editor.
                        App.ShowRulesEditor(0, false);
                    } },
                    new MenuRow{Header = Resources.TaskbarMenuOpenDnsEditor, Command = () =>
                    {
                        App.ShowRulesEditor(200000, true);
                    }}
                }},

                advancedMenuItems,

                SeparatorMenu,

                new MenuRow { Header = Resources.TaskbarMenuCheckFilterUpdate, IsEnabled = () => CanUpdateFilters() && IsLicenseValid(), Command = App.CheckFilterUpdates },

                new MenuRow { Header = Resources.TaskbarMenuCheckUpdate, IsEnabled = () => IsAccessAllowed() && IsLicenseValid(), Command = App.CheckApplicationUpdate },

                SeparatorMenu,

                new MenuRow{Header = Resources.TaskbarMenuLastPopupMessage, Command = App.ShowLastPopupMessage, IsEnabled = CanShowLastPopup},

                new MenuRow{Header = Resources.TaskbarMenuSupport, Command = App.ShowSupport},

                new MenuRow{Header = Resources.TaskbarMenuAbout, Command =() =>
                {
                    App.ShowAboutTab(false);
                } },

                SeparatorMenu,

                new MenuRow{ IsEnabled = () => ClientServiceLocator.IsConnected, Header = Resources.TaskbarMenuExitWithoutStop, Command = () =>
                {
                    // Available only while connected; CloseApp receives false as its first
                    // argument here.
                    FastThreadPool.SubmitTask(() => App.CloseApp(false, true));
                } },

                new MenuRow{ IsEnabled = CanExit, Header = Resources.TaskbarMenuExit, Command = () =>
                {
                    // Passes the current connection state as the first CloseApp argument, so a
                    // disconnected client exits with false just like the row above.
                    FastThreadPool.SubmitTask(() => App.CloseApp(ClientServiceLocator.IsConnected, true));
                } }
            };
        }

        private IClientUserscriptService _userscriptService;

        /// <summary>
        /// Holds the last constructor argument; it is the subscription service whose
        /// PropertyChanged schedules status updates, while _subscriptionService feeds the tooltip's
        /// filter update time.
        /// </summary>
        private IClientFilterSubscriptionService _userscriptsSubscriptionService;

        private IClientFilterSubscriptionService _subscriptionService;

        /// <summary>
        /// Static because UpdateSeparatorMenu, built in the static constructor, reads it; each new
        /// instance overwrites it.
        /// </summary>
        private static IClientUpdateService _updateService;

        private IClientProtectionService _protectionService;

        private IClientAccessService _accessService;

        private static IClientSettingsService _settingsService;

        private TrayPopupManager _trayPopupManager;

        /// <summary>
        /// Created in SubscribeToEvents; its ticks fire on the dispatcher thread that created it.
        /// </summary>
        private DispatcherTimer _tooltipTimer;

        protected override void SubscribeToEvents()
        {
            base.SubscribeToEvents();

            // The base subscriptions run first, then this class adds its own;
            // UnsubscribeFromEvents removes the same handlers in the same order.
            NotifyIcon.MouseDoubleClick += MouseDoubleClick;

            _updateService.StateChanged += UpdateIcon;

            UserPreferences.OnThemeChanged += OnThemeChanged;

            MainViewModel.PropertyChanged += ScheduleItemsStatusUpdate;

            _settingsService.PropertyChanged += ScheduleItemsStatusUpdate;
            _accessService.PropertyChanged += ScheduleItemsStatusUpdate;

            _userscriptService.PropertyChanged += ScheduleItemsStatusUpdate;
            _userscriptsSubscriptionService.PropertyChanged += ScheduleItemsStatusUpdate;

            // Protection changes redraw the icon directly; UpdateIcon then schedules the throttled
            // row refresh itself.
            _protectionService.PropertyChanged += UpdateIcon;

            // Three-second interval for the tooltip refresh; the tick only rewrites the tooltip
            // and leaves the icon alone.
            _tooltipTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
            _tooltipTimer.Tick += OnTooltipTimerTick;
            _tooltipTimer.Start();
        }

        protected override void UnsubscribeFromEvents()
        {
            base.UnsubscribeFromEvents();

            // Each handler removed here must match one added in SubscribeToEvents, so adding a
            // subscription needs a matching removal.
            NotifyIcon.MouseDoubleClick -= MouseDoubleClick;

            _updateService.StateChanged -= UpdateIcon;

            UserPreferences.OnThemeChanged -= OnThemeChanged;

            MainViewModel.PropertyChanged -= ScheduleItemsStatusUpdate;

            _settingsService.PropertyChanged -= ScheduleItemsStatusUpdate;
            _accessService.PropertyChanged -= ScheduleItemsStatusUpdate;

            _userscriptService.PropertyChanged -= ScheduleItemsStatusUpdate;
            _userscriptsSubscriptionService.PropertyChanged -= ScheduleItemsStatusUpdate;

            _protectionService.PropertyChanged -= UpdateIcon;

            // Only the tick handler is detached; the timer object itself stays in _tooltipTimer.
            _tooltipTimer.Tick -= OnTooltipTimerTick;
        }
    }
}
