/*
 * Builds and maintains the application's tray icon: its context menu, its icon image and its
 * tooltip. InitializeMenuItems assembles the MenuRow tree. Each row's IsEnabled, IsVisible and
 * IsChecked delegates are re-evaluated whenever the base class runs UpdateItemsStatus.
 * SubscribeToEvents routes property changes from several services into a throttled status refresh
 * on the UI thread, and routes protection and update changes into UpdateIcon. A DispatcherTimer
 * rewrites the tooltip every three seconds. Icon and tooltip writes are serialized on SyncRoot.
 * The tooltip is written through reflection on NotifyIcon's private members.
 */
namespace Sollenix.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;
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

    /// <summary>
    ///     Taskbar menu.
    /// </summary>
    public partial class TaskbarMenu : TaskBarMenuBase
    {
        #region Public methods

        /// <summary>
        ///     Update tray icon.
        /// </summary>
        public void UpdateIcon()
        {
            // Any exception, including one from the tooltip length check, is logged and swallowed,
            // so an event-handler caller never sees a failure.
            try
            {
                // Held so this icon/tooltip write cannot interleave with the timer's tooltip write
                // on another thread.
                lock (SyncRoot)
                {
                    // Additional icon states.
                    switch (ProtectionService.State)
                    {
                        // States not listed in this switch leave the current icon unchanged,
                        // though the tooltip below is still refreshed.
                        case ProtectionState.Failed:
                            NotifyIcon.Icon = GetIconByResourceName("IconWarningTaskbar");
                            break;
                        // A protection shutdown in progress already shows the paused icon, before
                        // the Disabled state is reached.
                        case ProtectionState.Disabling:
                        case ProtectionState.Disabled:
                            NotifyIcon.Icon = GetIconByResourceName("IconPauseTaskbar");
                            break;
                        case ProtectionState.Enabled:
                        case ProtectionState.Enabling:
                            // While protection is on or starting, a pending update (non-null
                            // Version) takes precedence over the normal working icon.
                            NotifyIcon.Icon = GetIconByResourceName(UpdateService.CurrentUpdateInfo?.Version != null ? "IconUpdateTaskbar" : "IconWorkTaskbar");
                            break;
                    }

                    // The tooltip is rebuilt from the current service state, so it changes
                    // together with the icon.
                    SetNotifyIconText(NotifyIcon, TaskbarTooltip);
                }

                // Also schedules a throttled re-evaluation of menu row states, so enabled/visible
                // flags follow the same state change.
                OnStatusSourceChanged(null, null);
            }
            catch (Exception e)
            {
                Logger.Error("Error while updating icon: {0}", e);
            }
        }

        #endregion



        #region Protected methods

        /// <summary>
        ///     Fills the tray menu rows.
        /// </summary>
        protected override void InitializeMenuItems()
        {
            // The log settings view model is captured by the Advanced submenu's lambdas below, so
            // they act on this one instance for the menu's lifetime.
            var logSettings = App.GetSettingsViewModel().GetLogSettings();

            // The whole Advanced submenu is disabled unless client access and a non-blocked
            // license are both present; child rows carry no conditions of their own.
            var advancedRow = new MenuRow
            {
                IsEnabled = () => hasClientAccess() && isLicenseValid(),
                Header = Resources.TaskbarMenuAdvanced,
                Children = new List<MenuRow>
                {
                    new MenuRow { Header = Resources.TaskbarMenuResetStatistics, Command = logSettings.ResetStatistics },
                    new MenuRow { Header = Resources.TaskbarMenuResetSettings, Command = logSettings.ResetSettings },
                    new MenuRow
                    {
                        Header = Resources.TaskbarMenuLoggingLevel,
                        Children = new List<MenuRow>
                        {
                            new MenuRow
                            {
                                // Default and Debug act as a radio pair. Each IsChecked is the
                                // negation of the other, so exactly one is checked at any time.
                                Header = Resources.TaskbarMenuLoggingLevelDefault,
                                IsChecked = () => !logSettings.IsDebugMode,
                                Command = () =>
                                {
                                    // Assigns only on an actual change, so clicking the
                                    // already-checked level does nothing.
                                    if (logSettings.IsDebugMode)
                                    {
                                        logSettings.IsDebugMode = false;
                                    }
                                }
                            },
                            new MenuRow
                            {
                                Header = Resources.TaskbarMenuLoggingLevelDebug,
                                IsChecked = () => logSettings.IsDebugMode,
                                Command = () =>
                                {
                                    // Same guard as the Default row: debug mode is set only when
                                    // it is currently off.
                                    if (!logSettings.IsDebugMode)
                                    {
                                        logSettings.IsDebugMode = true;
                                    }
                                }
                            }
                        }
                    },
                    new MenuRow
                    {
                        Header = Resources.TaskbarMenuAdvancedSettings,
                        Command = () => App.ShowInnerDialogView(new AdvancedSettingsEditDialogViewModel(null, null, SettingsService), true)
                    },
                    new MenuRow { Header = Resources.TaskbarMenuExportLog, Command = logSettings.ExportLog }
                }
            };

            // Row order is the menu order. The shared separator instance appears several times, so
            // it must not hold per-position state.
            var menuRows = new List<MenuRow>
            {
                new MenuRow
                {
                    // Visible only when IsNewVersionAvailable returns true. The tmr separator that
                    // follows uses the same update check, so both rows appear and disappear
                    // together.
                    Header = Resources.TaskbarMenuNewVersionAvaliable,
                    Command = () => UpdateService.StartUpdate(),
                    IsVisible = IsNewVersionAvailable,
                    Bold = true
                },
                tmr,
                new MenuRow
                {
                    Header = Resources.TaskbarMenuOpenSollenix,
                    Command = App.ShowMainWindow,
                    Bold = true,
                    IsEnabled = () => true
                },
                separator,
                new MenuRow
                {
                    IsEnabled = canEnableProtection,
                    Header = Resources.TaskbarMenuEnableProtection,
                    Command = () => FastThreadPool.SubmitTask(App.EnableProtection)
                },
                new MenuRow
                {
                    IsEnabled = canDisableProtection,
                    Header = Resources.TaskbarMenuTemporarilyDisableProtection,
                    Command = () => FastThreadPool.SubmitTask(App.TemporarilyDisableProtection)
                },
                new MenuRow
                {
                    IsEnabled = canDisableProtection,
                    Header = Resources.TaskbarMenuDisableProtection,
                    Command = () => FastThreadPool.SubmitTask(App.DisableProtection)
                },
                separator,
                new MenuRow
                {
                    IsEnabled = () => hasClientAccess() && isLicenseValid(),
                    Header = Resources.TaskbarMenuSettings,
                    Command = () => App.ShowSettingsTab("SettingsGeneral")
                },
                new MenuRow
                {
                    IsEnabled = () => hasClientAccess() && isLicenseValid(),
                    Header = Resources.TaskbarMenuTools,
                    Children = new List<MenuRow>
                    {
                        new MenuRow { Header = Resources.TaskbarMenuOpenFilteringLog, Command = App.ShowFilteringLog },
                        new MenuRow { Header = Resources.TaskbarMenuOpenFilterEditor, Command = () => App.ShowRulesEditor(0, false) },
                        new MenuRow { Header = Resources.TaskbarMenuOpenDnsEditor, Command = () => App.ShowRulesEditor(200000, true) }
                    }
                },
                advancedRow,
                separator,
                new MenuRow
                {
                    Header = Resources.TaskbarMenuCheckFilterUpdate,
                    IsEnabled = () => canCheckFilterUpdates() && isLicenseValid(),
                    Command = App.CheckFilterUpdates
                },
                new MenuRow
                {
                    Header = Resources.TaskbarMenuCheckUpdate,
                    IsEnabled = () => hasClientAccess() && isLicenseValid(),
                    Command = App.CheckForUpdates
                },
                separator,
                new MenuRow
                {
                    Header = Resources.TaskbarMenuLastPopupMessage,
                    Command = App.ShowLastPopupMessage,
                    IsEnabled = CanShowLastPopup
                },
                new MenuRow { Header = Resources.TaskbarMenuSupport, Command = App.ShowSupport },
                new MenuRow { Header = Resources.TaskbarMenuAbout, Command = () => App.ShowAboutTab(false) },
                separator,
                new MenuRow
                {
                    IsEnabled = () => ClientServiceLocator.IsConnected,
                    Header = Resources.TaskbarMenuExitWithoutStop,
                    Command = () => FastThreadPool.SubmitTask(() => App.CloseApp(false, true))
                },
                new MenuRow
                {
                    IsEnabled = canExit,
                    Header = Resources.TaskbarMenuExit,
                    Command = () => FastThreadPool.SubmitTask(() => App.CloseApp(ClientServiceLocator.IsConnected, true))
                }
            };

            // Assigning MenuRows hands the finished tree to the base class, which builds the
            // actual menu from it.
            MenuRows = menuRows;
        }

        /// <summary>
        ///     Subscribe to application events.
        ///     Subscribes to events or performs one-time things that need to be performed on each launch
        /// </summary>
        protected override void SubscribeToEvents()
        {
            // The base subscriptions run first; the handlers added below mirror the removals in
            // UnsubscribeFromEvents one for one.
            base.SubscribeToEvents();

            // Double-clicking the tray icon opens the main window; see DoubleClick for the button
            // filter and delay.
            NotifyIcon.MouseDoubleClick += DoubleClick;

            // A change in update state can swap between the update and working icons, so it
            // triggers a full icon refresh.
            UpdateService.StateChanged += UpdateIcon;

            UserPreferences.OnThemeChanged += OnThemeChanged;

            // These five sources only affect whether rows are enabled, visible or checked, so they
            // all share the throttled status handler.
            Model.PropertyChanged += OnStatusSourceChanged;

            SettingsService.PropertyChanged += OnStatusSourceChanged;

            AccessService.PropertyChanged += OnStatusSourceChanged;

            LicenseService.PropertyChanged += OnStatusSourceChanged;

            UserscriptService.PropertyChanged += OnStatusSourceChanged;

            // A protection state change affects the icon, and through UpdateIcon it also triggers
            // the throttled row refresh.
            ProtectionService.PropertyChanged += UpdateIcon;

            // дальше дополнительная предобработка
            contextMenuUpdateTimer = new DispatcherTimer();
            // The tooltip is refreshed on this fixed three-second schedule, independent of any
            // event. This keeps the relative filter-update time in the tooltip from going stale.
            contextMenuUpdateTimer.Interval = TimeSpan.FromSeconds(3);

            // The timer is created on the calling thread, so its ticks run on that thread's
            // dispatcher.
            contextMenuUpdateTimer.Tick += ContextMenuUpdateTimer_Tick;

            // Ticks begin immediately; the first tooltip refresh from the timer comes three
            // seconds after subscription.
            contextMenuUpdateTimer.Start();
        }

        /// <summary>
        ///     Unsubscribe from application events.
        ///     Unsubscribes from the events or clears the things that are no longer needed in this run
        /// </summary>
        protected override void UnsubscribeFromEvents()
        {
            // Removes the same handlers SubscribeToEvents added. Each removal must match its
            // addition exactly, or a stale handler keeps this menu reachable from the services.
            base.UnsubscribeFromEvents();

            // Detaching here stops the tray from opening the main window after the menu is torn
            // down.
            NotifyIcon.MouseDoubleClick -= DoubleClick;

            UpdateService.StateChanged -= UpdateIcon;

            UserPreferences.OnThemeChanged -= OnThemeChanged;

            Model.PropertyChanged -= OnStatusSourceChanged;

            SettingsService.PropertyChanged -= OnStatusSourceChanged;

            AccessService.PropertyChanged -= OnStatusSourceChanged;

            ((INotifyPropertyChanged)LicenseService).PropertyChanged -= OnStatusSourceChanged;

            UserscriptService.PropertyChanged -= OnStatusSourceChanged;

            ProtectionService.PropertyChanged -= UpdateIcon;

            // Only the Tick handler is detached here, so a tick that fires after this point no
            // longer touches the tooltip.
            contextMenuUpdateTimer.Tick -= ContextMenuUpdateTimer_Tick;
        }

        /// <summary>
        ///     Tooltip text for tray icon.
        /// </summary>
        protected override string TaskbarTooltip
        {
            // Gives a three-line text when a client service connection exists: version, protection
            // wording and last filter update. In every other case the fallback is the single
            // version line.
            get
            {
                // Fallback returned when the client is not connected or building the richer text
                // throws.
                var ttString = "SolleNix " + ApplicationUtils.ShownVersion;
                string timerDetails;

                try
                {
                    // Without a connection the service states are not queried at all, and the
                    // version-only text is used.
                    if (ClientServiceLocator.IsConnected)
                    {
                        string protectionState;

                        // checking main protection state, which is shown in main window on dashboard ("Protection disabled | enabled" in Dashboard)
                        if (ProtectionService.State == ProtectionState.Failed || ProtectionService.State == ProtectionState.Disabled || ProtectionService.State == ProtectionState.Enabling || ProtectionService.State == ProtectionState.Disabling)
                        {
                            // Failed, Disabled, Enabling and Disabling all read as "disabled".
                            // Only Enabled, or any state not listed, reads as "enabled"; this
                            // matches the dashboard wording.
                            protectionState = Resources.MainWindowProtectionDisabled;
                        }
                        else
                        {
                            protectionState = Resources.MainWindowProtectionEnabled;
                        }

                        // DateTime.MinValue marks that no filter update time is known; the third
                        // line is then left empty.
                        if (FilterSubcriptionService.LastFilterUpdateTime == DateTime.MinValue)
                        {
                            timerDetails = string.Empty;
                        }
                        else
                        {
                            // The converter is called directly with only the timestamp; its
                            // parameter, target type and culture arguments are all null.
                            var converter = new TimeSpanConverter();
                            timerDetails = string.Format(Resources.MainWindowFiltersWereUpdated, converter.Convert(FilterSubcriptionService.LastFilterUpdateTime, null, null, null));
                        }

                        // The version is read again here rather than reusing ttString, giving
                        // version, state and timer on separate CRLF-delimited lines.
                        return string.Format("SolleNix {0}\r\n{1}\r\n{2}", ApplicationUtils.ShownVersion, protectionState, timerDetails);
                    }
                }
                catch (Exception e)
                {
                    // Logged at warning level only, because the version-only text is still a
                    // usable tooltip.
                    Logger.Warn("Can't get tooltip for taskbar. Error:{0}", e);
                }

                return ttString;
            }
        }

        #endregion

        /// <summary>
        /// Adapter that lets PropertyChanged events call the parameterless UpdateIcon.
        /// </summary>
        private void UpdateIcon(object sender, PropertyChangedEventArgs e)
        {
            UpdateIcon();
        }

        /// <summary>
        /// Adapter for EventArgs-based events such as UpdateService.StateChanged.
        /// </summary>
        private void UpdateIcon(object sender, EventArgs e)
        {
            UpdateIcon();
        }

        /// <summary>
        /// Theme events may arrive off the UI thread, so the renderer swap is marshalled onto it.
        /// </summary>
        private void OnThemeChanged(object sender, EventArgs e)
        {
            WpfUtils.RunOnUiThread(RefreshTaskBarMenu, false, false, DispatcherPriority.Normal);
        }

        private void RefreshTaskBarMenu()
        {
            // A fresh TrayMenuRenderer is assigned so the context menu redraws using the new
            // theme.
            ContextMenuStrip.Renderer = new TrayMenuRenderer();
        }

        private void ContextMenuUpdateTimer_Tick(object sender, EventArgs e)
        {
            // Same lock as UpdateIcon, so a timer tick and an icon update never write the tooltip
            // at the same time.
            lock (SyncRoot)
            {
                SetNotifyIconText(NotifyIcon, TaskbarTooltip);
            }
        }

        private void OnStatusSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each change goes to ThrottleEvent under one shared name with a two-second interval,
            // instead of refreshing the menu directly on every property change.
            ThrottleEvent.Throttle(updateStatusThrottleEventName, UpdateItemsStatusOnUiThread, TimeSpan.FromSeconds(updateStatusThrottleSeconds));
        }

        private void UpdateItemsStatusOnUiThread()
        {
            // UpdateItemsStatus re-runs the rows' delegates and touches WinForms menu items, so it
            // is dispatched to the UI thread.
            WpfUtils.RunOnUiThread(base.UpdateItemsStatus, false, false, DispatcherPriority.Normal);
        }

        private bool CanShowLastPopup()
        {
            // Requires client access, and that TrayPopupManager reports a last popup that can be
            // shown again.
            return hasClientAccess() && TrayPopupManager.IsPossibleToShowLastPopup;
        }

        private bool IsNewVersionAvailable()
        {
            // Drives the visibility of the new-version row. With no access, the row stays hidden
            // even when update info exists.
            return hasClientAccess() && UpdateService.CurrentUpdateInfo?.Version != null;
        }

        /// <summary>
        /// Static because it uses only static App, logger and thread-pool calls.
        /// </summary>
        private static void DoubleClick(object sender, MouseEventArgs e)
        {
            // Any click without the left button bit is ignored. This includes middle or extra
            // buttons, even though the log text only mentions the right button.
            if ((e.Button & MouseButtons.Left) == 0)
            {
                Logger.Verbose("Right button is pressed");
                return;
            }

            // The wait and the window opening run on a pool thread, so the tray's message handling
            // is not blocked during the 100 ms sleep.
            FastThreadPool.SubmitTask(() =>
            {
                Thread.Sleep(100);
                WpfUtils.RunOnUiThread(App.ShowMainWindow, true, true, DispatcherPriority.Normal);
            });
            // Logged once the task has been queued, which can happen before the window actually
            // appears.
            Logger.Info("Open the main window from the tray, double click");
        }

        /// <summary>
        ///     Sets the tray icon text, allowing up to 127 characters.
        /// </summary>
        private static void SetNotifyIconText(NotifyIcon notifyIcon, string text)
        {
            // A null icon is silently skipped rather than treated as an error.
            if (notifyIcon == null)
            {
                return;
            }

            // The length check runs before any reflection. For example, a 130-character tooltip
            // throws here and leaves the previous text in place.
            if (text.Length >= 128)
            {
                throw new ArgumentOutOfRangeException("Text limited to 127 characters");
            }

            // The text is written through NotifyIcon's private "text" field instead of its public
            // Text property.
            Type type = typeof(NotifyIcon);
            FieldInfo textField = type.GetField("text", BindingFlags.Instance | BindingFlags.NonPublic);
            if (textField != null)
            {
                // If the private field is not found, no text is written; the code still goes on to
                // the refresh check below.
                textField.SetValue(notifyIcon, text);
            }

            FieldInfo addedField = type.GetField("added", BindingFlags.Instance | BindingFlags.NonPublic);
            // The private "added" flag shows whether the icon is currently shown. If it is false
            // or missing, the field write alone is enough, and the shell is not refreshed.
            if (addedField == null || !(bool)addedField.GetValue(notifyIcon))
            {
                return;
            }

            // The private UpdateIcon(true) is invoked to push the new text to the shell for an
            // icon already on display.
            MethodInfo updateIconMethod = type.GetMethod("UpdateIcon", BindingFlags.Instance | BindingFlags.NonPublic);
            if (updateIconMethod != null)
            {
                updateIconMethod.Invoke(notifyIcon, new object[] { true });
            }
        }

        /// <summary>
        /// A stricter test than hasClientAccess. It also requires a live connection and a
        /// resolvable protection service before asking the access service.
        /// </summary>
        private static bool CanAccessClient()
        {
            if (!ClientServiceLocator.IsConnected)
            {
                return false;
            }

            // The && chain short-circuits, so CheckAccess is only called once both services are
            // known to resolve.
            return ClientServiceLocator.IoC.CanResolve<IClientProtectionService>()
                   && ClientServiceLocator.IoC.CanResolve<IClientAccessService>()
                   && ClientServiceLocator.IoC.Resolve<IClientAccessService>().CheckAccess(null);
        }

        private static bool IsLicenseBlocked()
        {
            // Resolves the license service without a CanResolve check. Every caller in this class
            // invokes it only after CanAccessClient has returned true.
            return LicenseHelper.IsLicenseBlocked(ClientServiceLocator.IoC.Resolve<IClientLicenseService>().LicenseInfo.Status);
        }

        #region static

        /// <summary>Initializes the static members of the <see cref="TaskbarMenu" />
        ///     class.</summary>
        static TaskbarMenu()
        {
            // Filter updates are offered only while neither the userscript service nor the filter
            // subscription service reports an update in progress.
            canCheckFilterUpdates = () => hasClientAccess()
                                          && ClientServiceLocator.IoC.CanResolve<IClientUserscriptService>()
                                          && ClientServiceLocator.IoC.CanResolve<IClientFilterSubscriptionService>()
                                          && !ClientServiceLocator.IoC.Resolve<IClientUserscriptService>().IsUpdateInProcess
                                          && !ClientServiceLocator.IoC.Resolve<IClientFilterSubscriptionService>().IsUpdateInProcess;
            // Needs only a resolvable access service granting access; connection state is not
            // checked here.
            hasClientAccess = () => ClientServiceLocator.IoC.CanResolve<IClientAccessService>() && ClientServiceLocator.IoC.Resolve<IClientAccessService>().CheckAccess(null);
            // For example, Disabled or Failed with an unblocked license gives true, while Enabled,
            // Enabling or Disabling always gives false.
            canEnableProtection = () =>
            {
                if (!CanAccessClient())
                {
                    return false;
                }

                var state = ClientServiceLocator.IoC.Resolve<IClientProtectionService>().State;
                bool canEnable = state != ProtectionState.Enabled && state != ProtectionState.Disabling && state != ProtectionState.Enabling;
                bool isBlocked = IsLicenseBlocked();
                return canEnable && !isBlocked;
            };
            // Disabling, whether temporary or full, is allowed only in the Enabled state with an
            // unblocked license.
            canDisableProtection = () =>
            {
                if (!CanAccessClient())
                {
                    return false;
                }

                bool isEnabled = ClientServiceLocator.IoC.Resolve<IClientProtectionService>().State == ProtectionState.Enabled;
                bool isBlocked = IsLicenseBlocked();
                return isEnabled && !isBlocked;
            };
            // Used with hasClientAccess on several rows. Since it already calls CanAccessClient,
            // that pairing mainly adds nothing beyond this check.
            isLicenseValid = () => CanAccessClient() && !IsLicenseBlocked();
            // Exit is always allowed while disconnected; once connected, it requires client
            // access.
            canExit = () => !ClientServiceLocator.IsConnected || hasClientAccess();
            // A row whose header is "-" serves as the separator marker; the same instance is
            // reused throughout the list.
            separator = new MenuRow { Header = "-" };
            updateStatusThrottleSeconds = 2;
            updateStatusThrottleEventName = "TaskbarUpdateStatus";
            // An update-only separator whose visibility follows the same Version check as the
            // new-version row.
            tmr = new MenuRow { Header = "-", IsVisible = () => UpdateService.CurrentUpdateInfo?.Version != null };
        }

        /// <summary>
        ///     Gets or sets main window view model.
        /// </summary>
        /// <value>
        ///     Main window view model.
        /// </value>
        private static MainWindowViewModel Model { get; set; }

        #endregion

        #region Fields

        /// <summary>
        /// The Func fields below are assigned once in the static constructor and shared by every
        /// menu instance; each is evaluated on demand.
        /// </summary>
        private static readonly Func<bool> canCheckFilterUpdates;

        private static readonly Func<bool> hasClientAccess;

        private static readonly Func<bool> canEnableProtection;

        private static readonly Func<bool> canDisableProtection;

        private static readonly Func<bool> isLicenseValid;

        private static readonly Func<bool> canExit;

        private static readonly MenuRow separator;

        /// <summary>
        /// Interval, in seconds, passed to ThrottleEvent for the row status refresh.
        /// </summary>
        private static readonly int updateStatusThrottleSeconds;

        /// <summary>
        /// Throttle key that groups every status-source change into one stream.
        /// </summary>
        private static readonly string updateStatusThrottleEventName;

        /// <summary>
        /// Conditional separator placed directly after the new-version row.
        /// </summary>
        private static readonly MenuRow tmr;

        /// <summary>
        /// Created in SubscribeToEvents; it refreshes the tooltip every three seconds.
        /// </summary>
        private DispatcherTimer contextMenuUpdateTimer;

        #endregion
    }
}
