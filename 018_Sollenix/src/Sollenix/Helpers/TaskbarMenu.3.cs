/*
 * Builds and maintains the application's tray icon: its context menu, its icon image, its tooltip
 * text and its double-click action. The static constructor creates shared predicates that decide
 * whether each menu row is enabled or visible, by querying services through ClientServiceLocator
 * each time they run. The instance constructor stores the services, including two static fields
 * that those predicates and the menu commands read. SubscribeToEvents wires service and view-model
 * notifications to UpdateIcon and to a throttled item refresh. A three-second timer keeps the
 * tooltip current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;
using SolleNix.Updater;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Threading;
using SolleNix.Utils.UI.Tray;
using SolleNix.Utils.UI.Wpf;
using Sollenix.Commons.Application;
using Sollenix.Global.Model.Application;
using Sollenix.Global.Model.License;
using Sollenix.UI;
using Sollenix.UI.Converters;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.ViewModel;
using Sollenix.ViewModel.Dialogs;
using Sollenix.ViewModel.Settings;
using TinyIoC;

namespace Sollenix.Helpers
{
    public class TaskbarMenu : TaskBarMenuBase
    {
        /// <summary>
        /// Every UpdateItemsStatus notification from every subscribed source uses this one key, so
        /// notifications from different services are throttled together rather than separately.
        /// </summary>
        private const string updateStatusThrottleKey = "TaskbarUpdateStatus";
        private const int throttleSeconds = 2;

        /// <summary>
        /// These predicates are built once in the static constructor and shared by all instances;
        /// menu rows call them every time they re-evaluate their enabled state.
        /// </summary>
        private static readonly Func<bool> isFiltersUpdatingCheck;
        private static readonly Func<bool> isServiceLocatorReady;
        private static readonly Func<bool> isProtectionToggleEnabled;
        private static readonly Func<bool> isTemporaryDisableEnabled;
        private static readonly Func<bool> isLicenseAllowedCheck;
        private static readonly Func<bool> isExitAvailable;
        /// <summary>
        /// One row object that appears several times in MenuRows. It has no IsVisible predicate,
        /// unlike menuSeparator.
        /// </summary>
        private static readonly MenuRow sharedSeparator;
        private static readonly MenuRow menuSeparator;

        /// <summary>
        /// Static but assigned by the instance constructor, so the most recently built menu sets it
        /// for all closures. The advanced settings command reads it when clicked.
        /// </summary>
        private static IClientSettingsService clientSettingsService;
        /// <summary>
        /// Static because menuSeparator's visibility lambda, created in the static constructor,
        /// reads it. It stays null until an instance is constructed.
        /// </summary>
        private static IClientUpdateService updateService;
        private IClientProtectionService protectionService;
        private IClientAccessService clientAccessService;
        private IClientFilterSubscriptionService filterSubscriptionService;
        private IClientUserscriptService userscriptService;
        /// <summary>
        /// Holds the constructor's last argument and is used only for change subscriptions. The
        /// tooltip reads filterSubscriptionService, which holds the other argument of the same
        /// interface.
        /// </summary>
        private IClientFilterSubscriptionService clientFilterSubscriptionService;
        private TrayPopupManager _trayPopupManager;
        private DispatcherTimer updateTimer;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsAccessAllowed()
        {
            // Checks run from cheapest to costliest: the connection, then that both services
            // resolve, then the access call. Any failure returns false before anything is
            // resolved.
            if (!ClientServiceLocator.IsConnected) return false;

            if (!ClientServiceLocator.IoC.CanResolve<IClientProtectionService>()) return false;

            if (!ClientServiceLocator.IoC.CanResolve<IClientAccessService>()) return false;

            var clientAccessService = ClientServiceLocator.IoC.Resolve<IClientAccessService>();

            return clientAccessService.CheckAccess(null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void InitializeMenuItems()
        {
            // Resolved once, when the menu is built; every closure below captures this same
            // instance, so later changes to App's settings view model are not picked up.
            GeneralSettingsViewModel settingsViewModel = App.GetSettingsViewModel().GetGeneralSettings();

            var advanced = new MenuRow
            {
                IsEnabled = () => isServiceLocatorReady() && isLicenseAllowedCheck()
            };
            advanced.Header = Resources.TaskbarMenuAdvanced;
            // Child rows set no IsEnabled of their own; the parent row's predicate gates the whole
            // submenu.
            advanced.Children = new List<MenuRow>
            {
                new MenuRow
                {
                    Header = Resources.TaskbarMenuResetStatistics,
                    Command = () => settingsViewModel.ResetStatistics()
                },
                new MenuRow
                {
                    Header = Resources.TaskbarMenuResetSettings,
                    Command = () => settingsViewModel.ResetSettings()
                },
                new MenuRow
                {
                    Header = Resources.TaskbarMenuLoggingLevel,
                    Children = new List<MenuRow>()
                    {
                        new MenuRow
                        {
                            // The two logging rows act as a radio pair: IsChecked reads
                            // IsDebugMode, and each command writes only when the value differs, so
                            // clicking the already-checked row writes nothing.
                            Header = Resources.TaskbarMenuLoggingLevelDefault,
                            IsChecked = () => !settingsViewModel.IsDebugMode,
                            Command = () =>
                            {
                                if (settingsViewModel.IsDebugMode)
                                {
                                    settingsViewModel.IsDebugMode = false;
                                }
                            }
                        },
                        new MenuRow
                        {
                            Header = Resources.TaskbarMenuLoggingLevelDebug,
                            IsChecked = () => settingsViewModel.IsDebugMode,
                            Command = () =>
                            {
                                if (!settingsViewModel.IsDebugMode)
                                {
                                    settingsViewModel.IsDebugMode = true;
                                }
                            }
                        }
                    }
                },
                new MenuRow
                {
                    Header = Resources.TaskbarMenuAdvancedSettings,
                    Command = () =>
                    {
                        // Uses the static clientSettingsService as it stands at click time, not at
                        // build time.
                        var dialogViewModel = new AdvancedSettingsEditDialogViewModel(null, null, clientSettingsService);

                        App.ShowInnerDialogView(dialogViewModel, true);
                    }
                },
                new MenuRow
                {
                    Header = Resources.TaskbarMenuExportLog,
                    Command = () => settingsViewModel.ExportLog()
                }
            };

            MenuRows = new List<MenuRow>
            {
                new MenuRow
                {
                    // IsNewVersionAvailable hides this row unless an update version is known.
                    // menuSeparator tests the same version, so the row and its separator appear
                    // and disappear together.
                    Header = Resources.TaskbarMenuNewVersionAvaliable,
                    Command = () => updateService.StartUpdate(),
                    IsVisible = IsNewVersionAvailable,
                    Bold = true
                },
                menuSeparator,
                new MenuRow
                {
                    Header = Resources.TaskbarMenuOpenSollenix,
                    Command = App.ShowMainWindow,
                    Bold = true,
                    IsEnabled = () => true
                },
                sharedSeparator,
                new MenuRow
                {
                    IsEnabled = isProtectionToggleEnabled,
                    Header = Resources.TaskbarMenuEnableProtection,
                    Command = () => FastThreadPool.SubmitTask(App.EnableProtection)
                },
                new MenuRow
                {
                    IsEnabled = isTemporaryDisableEnabled,
                    Header = Resources.TaskbarMenuTemporarilyDisableProtection,
                    Command = () =>
                    {
                        // Protection changes are queued on FastThreadPool so the menu click
                        // returns at once instead of waiting for the service.
                        FastThreadPool.SubmitTask(App.TemporarilyDisableProtection);
                    }
                },
                new MenuRow
                {
                    IsEnabled = isTemporaryDisableEnabled,
                    Header = Resources.TaskbarMenuDisableProtection,
                    Command = () =>
                    {
                        FastThreadPool.SubmitTask(App.DisableProtection);
                    }
                },
                sharedSeparator,
                new MenuRow
                {
                    IsEnabled = () => isServiceLocatorReady() && isLicenseAllowedCheck(),
                    Header = Resources.TaskbarMenuSettings,
                    Command = () => App.ShowSettingsTab("SettingsGeneral")
                },
                new MenuRow
                {
                    IsEnabled = () => isServiceLocatorReady() && isLicenseAllowedCheck(),
                    Header = Resources.TaskbarMenuTools,
                    Children = new List<MenuRow>()
                    {
                        new MenuRow
                        {
                            Header = Resources.TaskbarMenuOpenFilteringLog,
                            Command = App.ShowFilteringLog,
                        },
                        new MenuRow
                        {
                            Header = Resources.TaskbarMenuOpenFilterEditor,
                            Command = () =>
                            {
                                // Both editor rows call ShowRulesEditor; they differ only in the
                                // numeric and boolean arguments passed.
                                App.ShowRulesEditor(0, false);
                            }
                        },
                        new MenuRow
                        {
                            Header = Resources.TaskbarMenuOpenDnsEditor,
                            Command = () => App.ShowRulesEditor(200000, true)
                        }
                    }
                },
                advanced,
                sharedSeparator,
                new MenuRow
                {
                    Header = Resources.TaskbarMenuCheckFilterUpdate,
                    IsEnabled = () => isFiltersUpdatingCheck() && isLicenseAllowedCheck(),
                    Command = App.CheckFilterUpdate
                },
                new MenuRow
                {
                    Header = Resources.TaskbarMenuCheckUpdate,
                    IsEnabled = () => isServiceLocatorReady() && isLicenseAllowedCheck(),
                    Command = App.CheckUpdate
                },
                sharedSeparator,
                new MenuRow
                {
                    Header = Resources.TaskbarMenuLastPopupMessage,
                    Command = App.ShowLastPopupMessage,
                    IsEnabled = IsPossibleToShowLastPopup
                },
                new MenuRow
                {
                    Header = Resources.TaskbarMenuSupport,
                    Command = App.ShowSupport
                },
                new MenuRow
                {
                    Header = Resources.TaskbarMenuAbout,
                    Command = () => App.ShowAboutTab(false)
                },
                sharedSeparator,
                new MenuRow
                {
                    IsEnabled = () => ClientServiceLocator.IsConnected,
                    Header = Resources.TaskbarMenuExitWithoutStop,
                    Command = () => { FastThreadPool.SubmitTask(() => App.CloseApp(false, true)); }
                },
                new MenuRow
                {
                    IsEnabled = isExitAvailable,
                    Header = Resources.TaskbarMenuExit,
                    Command = () => { FastThreadPool.SubmitTask(() => App.CloseApp(ClientServiceLocator.IsConnected, true)); }
                }
            };
        }

        /// <summary>
        /// The two IClientFilterSubscriptionService parameters go to different fields:
        /// subscriptionService feeds the tooltip and clientFilterSubscriptionService feeds event
        /// subscriptions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TaskbarMenu(MainWindowViewModel mainWindowModel, TrayPopupManager trayPopupManager, IClientSettingsService settingsService, IClientUpdateService updateService, IClientProtectionService protectionService, IClientAccessService clientAccessService, IClientFilterSubscriptionService subscriptionService,
            IClientUserscriptService userscriptService, IClientFilterSubscriptionService clientFilterSubscriptionService) : base(trayPopupManager)
        {
            // All fields are assigned before OnInitializeSuccess, the last step, so whatever it
            // triggers sees them set.
            _trayPopupManager = trayPopupManager;
            clientSettingsService = settingsService;
            TaskbarMenu.updateService = updateService;
            this.protectionService = protectionService;
            this.clientAccessService = clientAccessService;
            filterSubscriptionService = subscriptionService;
            this.userscriptService = userscriptService;
            this.clientFilterSubscriptionService = clientFilterSubscriptionService;
            // _mainWindowModel is static, so a second instance replaces the model the first one
            // would unsubscribe from.
            _mainWindowModel = mainWindowModel;
            OnInitializeSuccess();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void userPreferences_OnThemeChanged(object sender, EventArgs e)
        {
            // The theme event may arrive off the UI thread, so the renderer swap is marshalled
            // onto it.
            WpfUtils.RunOnUiThread(FixThemeBug, false, false, DispatcherPriority.Normal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Timer_OnTick(object sender, EventArgs e)
        {
            // The timer refreshes the tooltip every three seconds so the relative "filters were
            // updated" time stays current between other updates. It takes the same lock as
            // UpdateIcon.
            lock (SyncRoot)
            {
                SetNotifyIconText(NotifyIcon, TaskbarTooltip);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateIcon(object sender, PropertyChangedEventArgs e)
        {
            UpdateIcon();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateIcon(object sender, EventArgs e)
        {
            UpdateIcon();
        }

        /// <summary>
        /// Static, so it is shared by all instances and holds the model passed to the latest
        /// constructor.
        /// </summary>
        private static MainWindowViewModel _mainWindowModel { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateIcon()
        {
            try
            {
                lock (SyncRoot)
                {
                    // Example: state Enabled with CurrentUpdateInfo.Version set gives
                    // IconUpdateTaskbar; the same state with no update info gives IconWorkTaskbar.
                    // A state not listed in the switch leaves the current icon unchanged.
                    var state = protectionService.State;
                    switch (state)
                    {
                        case ProtectionState.Paused:
                            NotifyIcon.Icon = (Icon)TaskBarMenuBase.GetIconByResourceName("IconWarningTaskbar");
                            break;
                        case ProtectionState.Disabling:
                        case ProtectionState.Disabled:
                            NotifyIcon.Icon = (Icon)TaskBarMenuBase.GetIconByResourceName("IconPauseTaskbar");
                            break;
                        case ProtectionState.Enabled:
                        case ProtectionState.Enabling:
                            NotifyIcon.Icon = (Icon)TaskBarMenuBase.GetIconByResourceName(
                                (updateService.CurrentUpdateInfo?.Version == null) ? "IconWorkTaskbar" : "IconUpdateTaskbar");
                            break;
                    }

                    // The tooltip is refreshed together with the icon, inside the lock. If
                    // SetNotifyIconText throws on text of 128 characters or more, the catch below
                    // logs it and the item refresh is skipped.
                    SetNotifyIconText(NotifyIcon, TaskbarTooltip);
                }

                // This runs outside the lock. It goes through the throttled handler, so several
                // icon updates close together lead to one menu refresh.
                UpdateItemsStatus(null, null);
            }
            catch (Exception ex)
            {
                Logger.Error("Error while updating icon: {0}", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void SubscribeToEvents()
        {
            base.SubscribeToEvents();

            // The events attached here must stay in step with UnsubscribeFromEvents, which
            // detaches the same handlers from the same sources.
            NotifyIcon.MouseDoubleClick += OnMouseDoubleClick;

            updateService.StateChanged += UpdateIcon;
            UserPreferences.OnThemeChanged += userPreferences_OnThemeChanged;
            _mainWindowModel.PropertyChanged += UpdateItemsStatus;
            clientSettingsService.PropertyChanged += UpdateItemsStatus;
            clientAccessService.PropertyChanged += UpdateItemsStatus;
            userscriptService.PropertyChanged += UpdateItemsStatus;
            clientFilterSubscriptionService.PropertyChanged += UpdateItemsStatus;
            // Protection changes go to UpdateIcon rather than straight to UpdateItemsStatus.
            // UpdateIcon swaps the image and then also queues the throttled item refresh.
            protectionService.PropertyChanged += UpdateIcon;

            updateTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(3)
            };

            updateTimer.Tick += Timer_OnTick;
            updateTimer.Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void UnsubscribeFromEvents()
        {
            base.UnsubscribeFromEvents();
            NotifyIcon.MouseDoubleClick -= OnMouseDoubleClick;
            updateService.StateChanged -= UpdateIcon;
            UserPreferences.OnThemeChanged -= userPreferences_OnThemeChanged;
            _mainWindowModel.PropertyChanged -= UpdateItemsStatus;
            clientSettingsService.PropertyChanged -= UpdateItemsStatus;
            clientAccessService.PropertyChanged -= UpdateItemsStatus;
            userscriptService.PropertyChanged -= UpdateItemsStatus;
            clientFilterSubscriptionService.PropertyChanged -= UpdateItemsStatus;
            protectionService.PropertyChanged -= UpdateIcon;

            // Only the Tick handler is detached here; the timer instance is created anew on each
            // SubscribeToEvents call.
            updateTimer.Tick -= Timer_OnTick;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnMouseDoubleClick(object o, object e)
        {
            // The cast assumes the tray delivers WinForms MouseEventArgs. Any event whose button
            // flags include Left opens the window.
            var eObj = (System.Windows.Forms.MouseEventArgs) e;
            if ((eObj.Button & System.Windows.Forms.MouseButtons.Left) != 0)
            {
                // The 100 ms pause runs on a pool thread, so the tray's click handler returns
                // immediately; ShowMainWindow is then marshalled back to the UI thread.
                FastThreadPool.SubmitTask(() =>
                {
                    Thread.Sleep(100);
                    WpfUtils.RunOnUiThread(App.ShowMainWindow, true, true, DispatcherPriority.Normal);
                });
                Logger.Info("Open the main window from the tray, double click");
            }
            else
            {
                Logger.Verbose("Right button is pressed");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetNotifyIconText(NotifyIcon notifyIcon, string text)
        {
            if (notifyIcon == null) return;

            // Example: a 127-character tooltip passes and a 128-character one throws. This is the
            // only length check, because the text is written to the private field below rather
            // than through the public Text property.
            if (text.Length >= 128)
            {
                throw new ArgumentOutOfRangeException("Text limited to 127 characters");
            }

            Type notifyIconType = typeof(NotifyIcon);
            // Each reflection step is optional: a missing field or method skips that step silently
            // instead of throwing.
            FieldInfo textField = notifyIconType.GetField("text", BindingFlags.Instance | BindingFlags.NonPublic);
            if (textField != null)
            {
                textField.SetValue(notifyIcon, text);
            }

            FieldInfo addedField = notifyIconType.GetField("added", BindingFlags.Instance | BindingFlags.NonPublic);
            if (addedField == null) return;

            // The native icon is refreshed only when the private "added" flag is true. Otherwise
            // the stored text is used when the icon is next shown.
            if (!(bool)addedField.GetValue(notifyIcon)) return;

            MethodInfo updateIconMethod = notifyIconType.GetMethod("UpdateIcon", BindingFlags.Instance | BindingFlags.NonPublic);
            if (updateIconMethod == null) return;

            updateIconMethod.Invoke(notifyIcon, new object[] { true });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FixThemeBug()
        {
            ContextMenuStrip.Renderer = new TrayMenuRenderer();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateItemsStatus(object a, PropertyChangedEventArgs b)
        {
            // The refresh runs through ThrottleEvent with a two-second window and is marshalled to
            // the UI thread, where the base class re-evaluates each row's predicates.
            ThrottleEvent.Throttle(updateStatusThrottleKey, () => WpfUtils.RunOnUiThread(base.UpdateItemsStatus, false, false, DispatcherPriority.Normal), TimeSpan.FromSeconds(throttleSeconds));
        }

        protected override string TaskbarTooltip
        {
            get
            {
                try
                {
                    // When disconnected, or on any exception while building the text, the tooltip
                    // falls back to the name-and-version line at the end.
                    if (ClientServiceLocator.IsConnected)
                    {
                        var protectionStatus = string.Empty;
                        // Enabling counts as disabled here, while UpdateIcon shows Enabling with
                        // the working icon. Only states not listed, such as Enabled, report
                        // protection as enabled.
                        switch (protectionService.State)
                        {
                            case ProtectionState.Paused:
                            case ProtectionState.Disabling:
                            case ProtectionState.Disabled:
                            case ProtectionState.Enabling:
                                protectionStatus = Resources.MainWindowProtectionDisabled;
                                break;
                            default:
                                protectionStatus = Resources.MainWindowProtectionEnabled;
                                break;
                        }

                        var filterStatus = string.Empty;

                        // The default DateTime means no filter update time is recorded. In that
                        // case filterStatus stays empty and the text ends with an empty third
                        // line.
                        if (filterSubscriptionService.LastFilterUpdateTime != default(DateTime))
                        {
                            var lastFiltersUpdate = new TimeSpanConverter();
                            filterStatus = string.Format(Resources.MainWindowFiltersWereUpdated,
                                lastFiltersUpdate.Convert(filterSubscriptionService.LastFilterUpdateTime, null, null, null));
                        }

                        // Result shape: "SolleNix <version>", then the protection status, then the
                        // filter line, separated by CRLF. SetNotifyIconText rejects the whole
                        // string if it reaches 128 characters.
                        var taskBarText = string.Format("SolleNix {0}\r\n{1}\r\n{2}", ApplicationUtils.ShownVersion, protectionStatus, filterStatus);

                        return taskBarText;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Warn("Can't get tooltip for taskbar. Error:{0}", ex);
                }

                return "SolleNix " + ApplicationUtils.ShownVersion;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsPossibleToShowLastPopup()
        {
            // Returns false before touching _trayPopupManager whenever the access check fails.
            if (!isServiceLocatorReady()) return false;

            return _trayPopupManager.IsPossibleToShowLastPopup;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsNewVersionAvailable()
        {
            // Returns true only when access is granted and CurrentUpdateInfo is non-null with a
            // non-null Version. It is the same version test that menuSeparator's visibility uses.
            if (!isServiceLocatorReady()) return false;

            var updateInfo = updateService.CurrentUpdateInfo;

            if (updateInfo == null) return false;
            var version = updateInfo.Version;

            return version != null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static TaskbarMenu()
        {
            // Returns true only when access is granted and neither userscripts nor filters report
            // an update in progress. Example: access granted and filters updating gives false,
            // which disables "check filter update". Both services are resolved before readiness is
            // tested.
            isFiltersUpdatingCheck = () =>
            {
                bool isReady = isServiceLocatorReady();
                if (!ClientServiceLocator.IoC.CanResolve<IClientUserscriptService>() ||
                    !ClientServiceLocator.IoC.CanResolve<IClientFilterSubscriptionService>())
                {
                    return false;
                }

                var userscripts = ClientServiceLocator.IoC.Resolve<IClientUserscriptService>();
                var filters = ClientServiceLocator.IoC.Resolve<IClientFilterSubscriptionService>();
                if (!isReady)
                {
                    return false;
                }

                if (userscripts.IsUpdateInProcess)
                {
                    return false;
                }

                return !filters.IsUpdateInProcess;
            };

            // Unlike IsAccessAllowed, this predicate does not test
            // ClientServiceLocator.IsConnected. It relies only on resolvability and CheckAccess.
            isServiceLocatorReady = () =>
            {
                if (!ClientServiceLocator.IoC.CanResolve<IClientAccessService>())
                {
                    return false;
                }

                return ClientServiceLocator.IoC.Resolve<IClientAccessService>().CheckAccess(null);
            };

            // Example: state Paused or Disabled with an unblocked license gives true. Enabled,
            // Enabling or Disabling give false, whatever the license status.
            isProtectionToggleEnabled = () =>
            {
                if (!IsAccessAllowed())
                {
                    return false;
                }

                var protection = ClientServiceLocator.IoC.Resolve<IClientProtectionService>();
                bool canEnable = protection.State != ProtectionState.Enabled &&
                                 protection.State != ProtectionState.Disabling &&
                                 protection.State != ProtectionState.Enabling;
                bool isBlocked = LicenseHelper.IsLicenseBlocked(ClientServiceLocator.IoC.Resolve<IClientLicenseService>().LicenseInfo.Status);
                return canEnable && !isBlocked;
            };

            // Shared by both the "temporarily disable" and "disable" rows, so both are enabled
            // only while the state is exactly Enabled and the license is not blocked.
            isTemporaryDisableEnabled = () =>
            {
                if (!IsAccessAllowed())
                {
                    return false;
                }

                bool isEnabled = ClientServiceLocator.IoC.Resolve<IClientProtectionService>().State == ProtectionState.Enabled;
                bool isBlocked = LicenseHelper.IsLicenseBlocked(ClientServiceLocator.IoC.Resolve<IClientLicenseService>().LicenseInfo.Status);
                return isEnabled && !isBlocked;
            };

            isLicenseAllowedCheck = () =>
            {
                if (!IsAccessAllowed())
                {
                    return false;
                }

                return !LicenseHelper.IsLicenseBlocked(ClientServiceLocator.IoC.Resolve<IClientLicenseService>().LicenseInfo.Status);
            };

            // Example: when disconnected, Exit is always enabled. When connected, it needs a
            // successful access check.
            isExitAvailable = () => !ClientServiceLocator.IsConnected || isServiceLocatorReady();

            // Header "-" marks a separator row. The rows' lambdas read these static fields only
            // when invoked, so the assignment order inside this constructor does not matter.
            sharedSeparator = new MenuRow()
            {
                Header = "-"
            };

            // Reads the static updateService at evaluation time. It must be assigned by an
            // instance constructor before this runs, because the lambda dereferences it directly.
            menuSeparator = new MenuRow
            {
                Header = "-",
                IsVisible = () => updateService.CurrentUpdateInfo?.Version != null
            };
        }
    }
}
