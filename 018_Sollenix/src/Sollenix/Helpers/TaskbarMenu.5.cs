/*
 * Builds and maintains the system tray icon, its tooltip and its context menu, with each menu
 * row's visibility, checked state and enabled state supplied as lambdas that are evaluated later
 * rather than fixed values. Most of those lambdas combine the static predicates at the top, which
 * ask the client service locator about connection, access, protection state, pending updates and
 * license status. SubscribeToEvents routes protection and update-state changes to UpdateIcon, and
 * routes view-model and settings changes to vm_PropertyChanged, which throttles them into
 * UpdateItemsStatus calls on the UI thread. A three-second timer rewrites the tooltip so its
 * relative filter-update time stays current. Icon and tooltip writes happen under SyncRoot, and
 * the tooltip text itself is written through reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;
using Sollenix.Commons.Application;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Threading;
using Sollenix.Global.Model.Application;
using Sollenix.Global.Model.License;
using SolleNix.Utils.UI.Tray;
using SolleNix.Utils.UI.Wpf;
using Sollenix.UI;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.ViewModel;
using Sollenix.ViewModel.Dialogs;
using TimeSpanConverter = Sollenix.UI.Converters.TimeSpanConverter;

namespace Sollenix.Helpers
{
    public partial class TaskbarMenu : TaskBarMenuBase
    {
        /// <summary>
        /// Returns true only when client access is granted, both the userscript and
        /// filter-subscription services can be resolved, and neither service reports an update in
        /// progress, so the filter-update row stays disabled while such an update runs.
        /// </summary>
        private static readonly Func<bool> IsLoginCheck = () =>
        {
            // Access is evaluated first but only consulted after the resolvability checks; if
            // either service is unregistered the result is false whatever canAccess holds.
            bool canAccess = CanAccessClientCheck();
            if (!ClientServiceLocator.IoC.CanResolve<IClientUserscriptService>() ||
                !ClientServiceLocator.IoC.CanResolve<IClientFilterSubscriptionService>())
                return false;

            var userscriptService = ClientServiceLocator.IoC.Resolve<IClientUserscriptService>();
            var filterSubscriptionService = ClientServiceLocator.IoC.Resolve<IClientFilterSubscriptionService>();
            if (!canAccess || userscriptService.IsUpdateInProcess)
                return false;

            return !filterSubscriptionService.IsUpdateInProcess;
        };

        /// <summary>
        /// The &amp;&amp; short-circuits, so Resolve is only reached when the access service is
        /// registered, and CheckAccess is always called with null here.
        /// </summary>
        private static readonly Func<bool> CanAccessClientCheck = () =>
            ClientServiceLocator.IoC.CanResolve<IClientAccessService>() &&
            ClientServiceLocator.IoC.Resolve<IClientAccessService>().CheckAccess(null);

        /// <summary>
        /// Enabling is offered for any state other than Enabled, Disabling or Enabling (for example
        /// Disabled or Failed), and only while the license is not blocked.
        /// </summary>
        private static readonly Func<bool> IsEnableProtectionAllowed = () =>
        {
            // IsClientReady has already confirmed the protection service is registered, which is
            // why it can be resolved directly below.
            if (!IsClientReady())
                return false;

            var state = ClientServiceLocator.IoC.Resolve<IClientProtectionService>().State;
            bool isAllowedState = state != ProtectionState.Enabled &&
                                  state != ProtectionState.Disabling &&
                                  state != ProtectionState.Enabling;
            bool isLicenseBlocked = LicenseHelper.IsLicenseBlocked(ClientServiceLocator.IoC.Resolve<IClientLicenseService>().LicenseInfo.Status);
            return isAllowedState && !isLicenseBlocked;
        };

        /// <summary>
        /// Shared by both the temporary-disable and full-disable rows; they are enabled only in the
        /// exact Enabled state, so during Enabling both stay disabled.
        /// </summary>
        private static readonly Func<bool> IsTemporaryDisableAllowed = () =>
        {
            if (!IsClientReady())
                return false;

            bool isEnabled = ClientServiceLocator.IoC.Resolve<IClientProtectionService>().State == ProtectionState.Enabled;
            bool isLicenseBlocked = LicenseHelper.IsLicenseBlocked(ClientServiceLocator.IoC.Resolve<IClientLicenseService>().LicenseInfo.Status);
            return isEnabled && !isLicenseBlocked;
        };

        /// <summary>
        /// IsClientReady is checked first so that the license service is only resolved once the
        /// client is connected and access is granted.
        /// </summary>
        private static readonly Func<bool> IsLicenseActiveCheck = () =>
            IsClientReady() &&
            !LicenseHelper.IsLicenseBlocked(ClientServiceLocator.IoC.Resolve<IClientLicenseService>().LicenseInfo.Status);

        /// <summary>
        /// When disconnected the row is enabled without any access check; when connected it follows
        /// CheckAccess, e.g. connected with access denied gives false.
        /// </summary>
        private static readonly Func<bool> IsExitEnabled = () =>
            !ClientServiceLocator.IsConnected || CanAccessClientCheck();

        /// <summary>
        /// One shared instance is placed at several positions in MenuRows.
        /// </summary>
        private static readonly MenuRow SeparatorRow = new MenuRow { Header = "-" };

        /// <summary>
        /// Window, in seconds, passed to ThrottleEvent.Throttle by vm_PropertyChanged.
        /// </summary>
        private static readonly int ThrottleDelaySeconds = 2;

        /// <summary>
        /// Key under which every item-status refresh is throttled, so all callers of
        /// vm_PropertyChanged share one throttle entry.
        /// </summary>
        private static readonly string UpdateStatusKey = "TaskbarUpdateStatus";

        /// <summary>
        /// Shown together with the new-version row whenever the update service has a version;
        /// unlike IsNewVersionAvailable it does not also require client access.
        /// </summary>
        private static readonly MenuRow NewVersionRow = new MenuRow
        {
            Header = "-",
            IsVisible = () => updateService.CurrentUpdateInfo?.Version != null
        };

        /// <summary>
        /// Backing store for MainViewModel; it must be assigned before SubscribeToEvents runs,
        /// because its PropertyChanged event is subscribed there.
        /// </summary>
        private static MainWindowViewModel mainViewModel;

        /// <summary>
        /// Created and started in SubscribeToEvents; its Tick only refreshes the tooltip text.
        /// </summary>
        private DispatcherTimer refreshTimer;

        /// <summary>
        /// Auxiliary static method to check connecting with Client Service (if the service is initialized)
        /// </summary>
        /// <returns>True - if connection is established; Otherwise - false</returns>
        private static bool IsClientReady()
        {
            // The order matters: each Resolve call is guarded by the CanResolve before it, and &&
            // stops at the first false, e.g. when not connected nothing is resolved.
            return ClientServiceLocator.IsConnected && ClientServiceLocator.IoC.CanResolve<IClientProtectionService>() &&
                ClientServiceLocator.IoC.CanResolve<IClientAccessService>() &&
                   ClientServiceLocator.IoC.Resolve<IClientAccessService>().CheckAccess(null);
        }

        protected override void InitializeMenuItems()
        {
            // Captured by the lambdas below, which read IsDebugMode each time the menu state is
            // refreshed rather than once here.
            var debugSettings = App.GetSettingsViewModel().GetDebugSettings();

            // "Advanced" submenu

            #region Advanced submenu

            var loggingLevelMenu = new MenuRow
            {
                Header = Resources.TaskbarMenuLoggingLevel,
                Children = new List<MenuRow>
                {
                    new MenuRow
                    {
                        // These two rows act as a radio pair: exactly one is checked, chosen by
                        // the current IsDebugMode value.
                        Header = Resources.TaskbarMenuLoggingLevelDefault,
                        IsChecked = () => !debugSettings.IsDebugMode,
                        Command = () =>
                        {
                            // The setting is written only when it actually changes, so choosing
                            // the already-checked level does nothing.
                            if (debugSettings.IsDebugMode)
                                debugSettings.IsDebugMode = false;
                        }
                    },
                    new MenuRow
                    {
                        Header = Resources.TaskbarMenuLoggingLevelDebug,
                        IsChecked = () => debugSettings.IsDebugMode,
                        Command = () =>
                        {
                            // Same guard as the Default row: selecting Debug while already in
                            // debug mode leaves the setting untouched.
                            if (!debugSettings.IsDebugMode)
                                debugSettings.IsDebugMode = true;
                        }
                    }
                }
            };

            // Opens the advanced settings dialog over the advancedSettings object, the same
            // instance whose PropertyChanged is subscribed in SubscribeToEvents.
            var advancedSettingsRow = new MenuRow
            {
                Header = Resources.TaskbarMenuAdvancedSettings,
                Command = () => App.ShowInnerDialogView(new AdvancedSettingsEditDialogViewModel(null, null, advancedSettings), true)
            };

            // The submenu's children have no own enabled checks; they are reached only through
            // this parent, which requires both client access and an unblocked license.
            var advancedMenu = new MenuRow
            {
                IsEnabled = () => CanAccessClientCheck() && IsLicenseActiveCheck(),
                Header = Resources.TaskbarMenuAdvanced,
                Children = new List<MenuRow>
                {
                    new MenuRow
                    {
                        Header = Resources.TaskbarMenuResetStatistics,
                        Command = () => debugSettings.ResetStatistics()
                    },
                    new MenuRow
                    {
                        Header = Resources.TaskbarMenuResetSettings,
                        Command = () => debugSettings.ResetSettings()
                    },
                    loggingLevelMenu,
                    advancedSettingsRow,
                    new MenuRow
                    {
                        Header = Resources.TaskbarMenuExportLog,
                        Command = () => debugSettings.ExportLog()
                    }
                }
            };

            #endregion

            // List order is display order. Protection and exit commands are submitted to
            // FastThreadPool, so the click returns without waiting for the protection change or
            // shutdown to finish.
            MenuRows = new List<MenuRow>
                       {
                           #region New version detection

                           new MenuRow
                           {
                               // Visible only while client access is granted and the update
                               // service holds a version; clicking starts the update through the
                               // update service.
                               Header = Resources.TaskbarMenuNewVersionAvaliable,
                               Command = () => updateService.StartUpdate(),
                               IsVisible = IsNewVersionAvailable,
                               Bold = true
                           },
                           NewVersionRow,

                           #endregion

                           #region Open Sollenix

                           new MenuRow
                           {
                               Header = Resources.TaskbarMenuOpenSollenix,
                               Command = App.ShowMainWindow,
                               Bold = true,
                               IsEnabled = () => true
                           },
                           SeparatorRow,

                           #endregion

                           #region Enable protection

                           new MenuRow
                           {
                               IsEnabled = IsEnableProtectionAllowed,
                               Header = Resources.TaskbarMenuEnableProtection,
                               Command = () => FastThreadPool.SubmitTask(App.EnableProtection)
                           },

                           #endregion

                           #region Disable protection

                           new MenuRow
                           {
                               IsEnabled = IsTemporaryDisableAllowed,
                               Header = Resources.TaskbarMenuTemporarilyDisableProtection,
                               Command = () => FastThreadPool.SubmitTask(App.TemporarilyDisableProtection)
                           },
                           new MenuRow
                           {
                               IsEnabled = IsTemporaryDisableAllowed,
                               Header = Resources.TaskbarMenuDisableProtection,
                               Command = () => FastThreadPool.SubmitTask(App.DisableProtection)
                           },
                           SeparatorRow,

                           #endregion

                           #region Settings

                           new MenuRow
                           {
                               IsEnabled = () => CanAccessClientCheck() && IsLicenseActiveCheck(),
                               Header = Resources.TaskbarMenuSettings,
                               Command = () => App.ShowSettingsTab("SettingsGeneral")
                           },

                           #endregion

                           #region Tools

                           new MenuRow
                           {
                               IsEnabled = () => CanAccessClientCheck() && IsLicenseActiveCheck(),
                               Header = Resources.TaskbarMenuTools,
                               Children = new List<MenuRow>
                                          {
                                              new MenuRow
                                              {
                                                  // Tool rows carry no enabled predicate of their own
                                                  // and inherit gating from the Tools parent row.
                                                  Header = Resources.TaskbarMenuOpenFilteringLog,
                                                  Command = App.ShowFilteringLog
                                              },
                                              new MenuRow
                                              {
                                                  Header = Resources.TaskbarMenuOpenFilterEditor,
                                                  Command = () => App.ShowRulesEditor(0, false)
                                              },
                                              new MenuRow
                                              {
                                                  Header = Resources.TaskbarMenuOpenDnsEditor,
                                                  Command = () => App.ShowRulesEditor(200000, true)
                                              }
                                          }
                           },
                           advancedMenu,
                           SeparatorRow,

                           #endregion

                           #region Update and Settings check

                           new MenuRow
                           {
                               IsEnabled = () => IsLoginCheck() && IsLicenseActiveCheck(),
                               Header = Resources.TaskbarMenuCheckFilterUpdate,
                               Command = App.CheckForFilterUpdate
                           },
                           new MenuRow
                           {
                               IsEnabled = () => CanAccessClientCheck() && IsLicenseActiveCheck(),
                               Header = Resources.TaskbarMenuCheckUpdate,
                               Command = App.CheckForUpdate
                           },
                           SeparatorRow,

                           #endregion

                           #region Show the last popup

                           new MenuRow
                           {
                               Header = Resources.TaskbarMenuLastPopupMessage,
                               Command = App.ShowLastPopupMessage,
                               IsEnabled = IsLastPopupAvailable
                           },

                           #endregion

                           #region Support

                           new MenuRow
                           {
                               Header = Resources.TaskbarMenuSupport,
                               Command = App.LaunchFeedback
                           },

                           #endregion

                           #region About

                           new MenuRow
                           {
                               Header = Resources.TaskbarMenuAbout,
                               Command = () => App.ShowAboutTab(false)
                           },
                           SeparatorRow,

                           #endregion

                           #region Exit

                           new MenuRow
                           {
                               IsEnabled = () => ClientServiceLocator.IsConnected,
                               Header = Resources.TaskbarMenuExitWithoutStop,
                               Command = () => FastThreadPool.SubmitTask(() => App.CloseApp(false, true))
                           },
                           new MenuRow
                           {
                               IsEnabled = IsExitEnabled,
                               Header = Resources.TaskbarMenuExit,
                               Command = () => FastThreadPool.SubmitTask(() => App.CloseApp(ClientServiceLocator.IsConnected, true))
                           }

                           #endregion
                       };
        }

        #region EventHandlers

        /// <summary>
        /// Handles tray double-clicks; any click whose button flags lack the left button is ignored
        /// after a verbose log entry.
        /// </summary>
        private static void NotifyIcon_OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Tests the Left flag bitwise, so a combination that includes the left button still
            // opens the window.
            if ((e.Button & MouseButtons.Left) == 0)
            {
                Logger.Verbose("Right button is pressed");
                return;
            }

            // The pool task waits 100 ms, then marshals ShowMainWindow onto the UI thread, so the
            // tray event handler itself returns at once.
            FastThreadPool.SubmitTask(() =>
            {
                Thread.Sleep(100);
                WpfUtils.RunOnUiThread(App.ShowMainWindow, true, true, DispatcherPriority.Normal);
            });

            // Logged as soon as the task is queued, before the window is actually shown.
            Logger.Info("Open the main window from the tray, double click");
        }

        /// <summary>
        /// Adapts the PropertyChanged signature so protection-service changes can call the
        /// parameterless UpdateIcon.
        /// </summary>
        private void UpdateIcon(object sender, PropertyChangedEventArgs e)
        {
            UpdateIcon();
        }

        /// <summary>
        /// Adapts the EventArgs signature used by the update service's StateChanged event.
        /// </summary>
        private void UpdateIcon(object sender, System.EventArgs e)
        {
            UpdateIcon();
        }

        #endregion

        /// <summary>
        /// Picks the tray icon from the protection state, refreshes the tooltip under SyncRoot,
        /// then requests a throttled menu-state refresh; any exception is logged and not rethrown.
        /// </summary>
        public void UpdateIcon()
        {
            try
            {
                lock (SyncRoot)
                {
                    // States not handled below leave the current icon unchanged.
                    switch (protectionService.State)
                    {
                        case ProtectionState.Enabled:
                        case ProtectionState.Enabling:
                            // Enabled or Enabling with a pending update version shows the update
                            // icon; without one it shows the normal working icon.
                            NotifyIcon.Icon = GetIconByResourceName(updateService.CurrentUpdateInfo?.Version != null
                                ? "IconUpdateTaskbar"
                                : "IconWorkTaskbar");
                            break;
                        case ProtectionState.Disabling:
                        case ProtectionState.Disabled:
                            NotifyIcon.Icon = GetIconByResourceName("IconPauseTaskbar");
                            break;
                        case ProtectionState.Failed:
                            NotifyIcon.Icon = GetIconByResourceName("IconWarningTaskbar");
                            break;
                    }

                    // Setting the tooltip inside the same lock keeps it from interleaving with the
                    // timer's tooltip refresh.
                    SetNotifyIconText(NotifyIcon, TaskbarTooltip);
                }

                // Arguments are null because vm_PropertyChanged ignores them and only schedules
                // the throttled refresh.
                vm_PropertyChanged(null, null);
            }
            catch (Exception ex)
            {
                Logger.Error("Error while updating icon: {0}", ex);
            }
        }

        /// <summary>
        /// Static, so every instance of this class shares the same view model.
        /// </summary>
        private static MainWindowViewModel MainViewModel
        {
            get { return mainViewModel; }
            set { mainViewModel = value; }
        }

        #region Base class overrides

        /// <summary>
        /// Base subscriptions are wired first, then the handlers of this part, and finally the
        /// refresh timer is created and started.
        /// </summary>
        protected override void SubscribeToEvents()
        {
            base.SubscribeToEvents();

            NotifyIcon.MouseDoubleClick += NotifyIcon_OnMouseDoubleClick;
            updateService.StateChanged += UpdateIcon;
            UserPreferences.OnThemeChanged += OnThemeChanged;

            // The main view model and the four settings and license objects all feed the same
            // throttled item-status refresh.
            MainViewModel.PropertyChanged += vm_PropertyChanged;
            advancedSettings.PropertyChanged += vm_PropertyChanged;
            userSettings.PropertyChanged += vm_PropertyChanged;
            clientSettings.PropertyChanged += vm_PropertyChanged;
            clientLicense.PropertyChanged += vm_PropertyChanged;
            // Protection changes go to UpdateIcon, which also triggers the throttled item refresh
            // through vm_PropertyChanged.
            protectionService.PropertyChanged += UpdateIcon;

            // A new timer is created on each subscription; Tick fires on the dispatcher of the
            // thread that created it.
            refreshTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
            refreshTimer.Tick += OnRefreshTimerTick;
            refreshTimer.Start();
        }

        /// <summary>
        /// Replaces the context menu renderer on the UI thread so the menu is drawn with the new
        /// theme.
        /// </summary>
        private void OnThemeChanged(object sender, EventArgs e)
        {
            WpfUtils.RunOnUiThread(() => ContextMenuStrip.Renderer = new TrayMenuRenderer(), false, false, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Periodic refresh keeps the relative filter-update time in the tooltip current even when
        /// no event fires.
        /// </summary>
        private void OnRefreshTimerTick(object sender, EventArgs e)
        {
            lock (SyncRoot)
            {
                SetNotifyIconText(NotifyIcon, TaskbarTooltip);
            }
        }

        /// <summary>
        /// Mirrors SubscribeToEvents, detaching each handler that was attached there, including the
        /// timer's Tick handler.
        /// </summary>
        protected override void UnsubscribeFromEvents()
        {
            base.UnsubscribeFromEvents();

            NotifyIcon.MouseDoubleClick -= NotifyIcon_OnMouseDoubleClick;
            updateService.StateChanged -= UpdateIcon;
            UserPreferences.OnThemeChanged -= OnThemeChanged;

            MainViewModel.PropertyChanged -= vm_PropertyChanged;
            advancedSettings.PropertyChanged -= vm_PropertyChanged;
            userSettings.PropertyChanged -= vm_PropertyChanged;
            clientSettings.PropertyChanged -= vm_PropertyChanged;
            clientLicense.PropertyChanged -= vm_PropertyChanged;
            protectionService.PropertyChanged -= UpdateIcon;

            refreshTimer.Tick -= OnRefreshTimerTick;
        }

        /// <summary>
        /// Sets the tray icon text through the private members of <see cref="NotifyIcon"/>
        /// to allow texts longer than the public setter accepts.
        /// </summary>
        private static void SetNotifyIconText(NotifyIcon notifyIcon, string text)
        {
            // A missing icon is a silent no-op.
            if (notifyIcon == null)
                return;

            // Text must be at most 127 characters; a 128-character tooltip throws, which
            // UpdateIcon catches and logs.
            if (text.Length >= 128)
                throw new ArgumentOutOfRangeException("Text limited to 127 characters");

            Type type = typeof(NotifyIcon);
            // Writes the private text field directly; if the field is not found the write is
            // skipped without error.
            FieldInfo textField = type.GetField("text", BindingFlags.Instance | BindingFlags.NonPublic);
            if (textField != null)
                textField.SetValue(notifyIcon, text);

            // The shell update below runs only when the private added flag is true; otherwise only
            // the field value is set.
            FieldInfo addedField = type.GetField("added", BindingFlags.Instance | BindingFlags.NonPublic);
            if (addedField == null || !(bool)addedField.GetValue(notifyIcon))
                return;

            MethodInfo updateIconMethod = type.GetMethod("UpdateIcon", BindingFlags.Instance | BindingFlags.NonPublic);
            if (updateIconMethod == null)
                return;

            // Calls the private UpdateIcon(true) so the shell receives the new tooltip text.
            updateIconMethod.Invoke(notifyIcon, new object[] { true });
        }

        /// <summary>
        /// Builds the tray tooltip: the full three-line text when connected, otherwise the product
        /// name and version only.
        /// </summary>
        protected override string TaskbarTooltip
        {
            get
            {
                try
                {
                    if (ClientServiceLocator.IsConnected)
                    {
                        var state = protectionService.State;
                        // Enabling counts as disabled here, whereas UpdateIcon already shows the
                        // working icon for Enabling.
                        string statusStr = state == ProtectionState.Failed ||
                                           state == ProtectionState.Disabled ||
                                           state == ProtectionState.Enabling ||
                                           state == ProtectionState.Disabling
                            ? Resources.MainWindowProtectionDisabled
                            : Resources.MainWindowProtectionEnabled;

                        // DateTime.MinValue means no update is recorded and yields an empty third
                        // line; any other time is turned into relative text by TimeSpanConverter
                        // and inserted into the resource format.
                        string lastUpdateStr = filtersService.LastFilterUpdateTime == DateTime.MinValue
                            ? string.Empty
                            : string.Format(Resources.MainWindowFiltersWereUpdated,
                                new TimeSpanConverter().Convert(filtersService.LastFilterUpdateTime, null, null, null));

                        // With a connection this gives three lines: "SolleNix <version>", the
                        // protection status, and the filter update line.
                        return string.Format("SolleNix {0}\r\n{1}\r\n{2}", ApplicationUtils.ShownVersion, statusStr, lastUpdateStr);
                    }
                }
                catch (Exception ex)
                {
                    // After a failure control falls through to the short version-only text.
                    Logger.Warn("Can't get tooltip for taskbar. Error:{0}", ex);
                }

                // Used both when disconnected and after an exception, e.g. "SolleNix " followed by
                // the shown version.
                return "SolleNix " + ApplicationUtils.ShownVersion;
            }
        }

        #endregion

        /// <summary>
        /// Every caller, including UpdateIcon, hands ThrottleEvent the same key and a two-second
        /// window; the throttled action runs UpdateItemsStatus on the UI thread.
        /// </summary>
        private void vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ThrottleEvent.Throttle(UpdateStatusKey, () =>
            {
                WpfUtils.RunOnUiThread(base.UpdateItemsStatus, false, false, DispatcherPriority.Normal);
            }, TimeSpan.FromSeconds(ThrottleDelaySeconds));
        }

        /// <summary>
        /// The last-popup row is enabled only when client access is granted and the popup manager
        /// reports that a last popup can be shown.
        /// </summary>
        private bool IsLastPopupAvailable()
        {
            if (!CanAccessClientCheck())
                return false;

            return trayPopupManager.IsPossibleToShowLastPopup;
        }

        /// <summary>
        /// Requires client access and a non-null version on the current update info; a null update
        /// info also yields false.
        /// </summary>
        private bool IsNewVersionAvailable()
        {
            if (!CanAccessClientCheck())
                return false;

            var currentUpdateInfo = updateService.CurrentUpdateInfo;
            var strVersion = currentUpdateInfo == null ? null : currentUpdateInfo.Version;
            return strVersion != null;
        }
    }
}
