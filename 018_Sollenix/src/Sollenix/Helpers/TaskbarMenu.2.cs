/*
 * Builds the tray context menu and keeps the notify icon and its tooltip in step with the client's
 * state. Each menu row holds delegates (IsEnabled, IsVisible, IsChecked, Command) that resolve
 * client services through ClientServiceLocator every time they are evaluated, so the rows follow
 * the service state. SubscribeToEvents hooks service and view-model notifications.
 * Protection-state changes redraw the icon and tooltip at once, and other changes go through a
 * throttle that later runs UpdateItemsStatus on the UI thread. A three-second DispatcherTimer
 * rewrites the tooltip. Icon and tooltip writes are done under SyncRoot, and the tooltip is
 * written through private NotifyIcon members found by reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using SolleNix.Updater;
using SolleNix.Utils.Logging;
using AbstractNotifyPropertyChanged = SolleNix.Utils.Wpf.AbstractNotifyPropertyChanged;
using SolleNix.Utils.Threading;
using SolleNix.Utils.UI.Tray;
using SolleNix.Utils.UI.Wpf;
using Sollenix.Commons.Application;
using Sollenix.Global;
using Sollenix.Global.Model.Application;
using Sollenix.Global.Model.License;
using Sollenix.UI;
using Sollenix.UI.Converters;
using Sollenix.UI.Helpers;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.UI.Utils;
using Sollenix.ViewModel;
using Sollenix.ViewModel.Dialogs;
using Sollenix.ViewModel.Settings;
using MessageBox = System.Windows.MessageBox;

namespace Sollenix.Helpers
{
    /// <summary>
    /// Class of taskbar menu
    /// </summary>
    public partial class TaskbarMenu : TaskBarMenuBase
    {
        #region Class level declarations

        /// <summary>
        /// Main window view model
        /// </summary>
        private static MainWindowViewModel MainVm { get; set; }

        /// <summary>
        /// Timer that refreshes the taskbar tooltip
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// Checks that the tray menu has access to the client services
        /// </summary>
        private static readonly Func<bool> CanSeeInternals = () =>
        {
            // Returns false instead of throwing when no access service is registered, for example
            // before the client is connected, so every row gated on this predicate shows as
            // disabled.
            if (!ClientServiceLocator.IoC.CanResolve<IClientAccessService>())
                return false;
            var accessService = ClientServiceLocator.IoC.Resolve<IClientAccessService>();
            // Access is granted per module; the tray menu asks with its own module key, so a
            // client without that module right sees the internal rows greyed out.
            return accessService.CheckAccess(Constants.ModuleTrayMenuAccessService);
        };

        /// <summary>
        /// Checks that the license is not blocked
        /// </summary>
        private static readonly Func<bool> IsLicenseValid = () =>
        {
            // CanResolveServices also requires a live connection and tray-menu access, so a
            // disconnected client or one without access counts as not valid here and the gated
            // rows are disabled.
            if (!CanResolveServices())
                return false;

            // A license is treated as valid unless LicenseHelper reports its status as blocked.
            var licenseStatus = ClientServiceLocator.IoC.Resolve<IClientLicenseService>().LicenseInfo.Status;
            return !LicenseHelper.IsLicenseBlocked(licenseStatus);
        };

        /// <summary>
        /// Checks that no filters or userscripts are being updated
        /// </summary>
        private static readonly Func<bool> CanUpdateFilters = () =>
        {
            // The access result is computed first but is only applied after the services are
            // resolved. If either update service is unregistered, the method returns false no
            // matter what access allows.
            bool b = CanSeeInternals();
            if (!ClientServiceLocator.IoC.CanResolve<IClientUserscriptService>() ||
                !ClientServiceLocator.IoC.CanResolve<IClientFilterSubscriptionService>())
                return false;

            IClientUserscriptService userscriptService =
                ClientServiceLocator.IoC.Resolve<IClientUserscriptService>();
            IClientFilterSubscriptionService filterSubscriptionService =
                ClientServiceLocator.IoC.Resolve<IClientFilterSubscriptionService>();

            // Needs access and no userscript update in progress.
            if (!b || userscriptService.IsUpdateInProcess)
                return false;

            // Returns true only when access is granted and neither userscripts nor filter
            // subscriptions are being updated, so the "check filter updates" row cannot start a
            // second update while one runs.
            return !filterSubscriptionService.IsUpdateInProcess;
        };

        /// <summary>
        /// Checks that the protection can be enabled
        /// </summary>
        private static readonly Func<bool> CanEnableFilteringWithoutCheck = () =>
        {
            // Resolving is safe after this guard, because CanResolveServices confirmed the
            // connection and the registration of the protection and access services.
            if (!CanResolveServices())
                return false;
            var protectionService = ClientServiceLocator.IoC.Resolve<IClientProtectionService>();
            // "Disabled" here excludes Enabled, DisabledAsLicenseExpired and DisabledTemporarily.
            // So Disabled or DisabledDueToAnotherShell enables the "Enable protection" row, while
            // a temporarily disabled or license-expired state keeps it greyed out.
            bool filteringDisabled = protectionService.State != ProtectionState.Enabled &&
                                     protectionService.State != ProtectionState.DisabledAsLicenseExpired &&
                                     protectionService.State != ProtectionState.DisabledTemporarily;
            var licenseStatus = ClientServiceLocator.IoC.Resolve<IClientLicenseService>().LicenseInfo.Status;
            bool isLicenseValid = !LicenseHelper.IsLicenseBlocked(licenseStatus);

            // Both conditions must hold; a blocked license disables the row even when protection
            // is off.
            return filteringDisabled && isLicenseValid;
        };

        /// <summary>
        /// Checks that the protection can be disabled
        /// </summary>
        private static readonly Func<bool> CanDisableFilteringWithoutCheck = () =>
        {
            if (!CanResolveServices())
                return false;
            var protectionService = ClientServiceLocator.IoC.Resolve<IClientProtectionService>();
            // Only the Enabled state counts. While protection is DisabledTemporarily, both the
            // temporary-disable and disable rows are greyed out.
            bool filteringEnabled = protectionService.State == ProtectionState.Enabled;

            var licenseStatus = ClientServiceLocator.IoC.Resolve<IClientLicenseService>().LicenseInfo.Status;
            var isLicenseValid = !LicenseHelper.IsLicenseBlocked(licenseStatus);

            // Shared by the two disable rows, so they are always enabled or disabled together.
            return filteringEnabled && isLicenseValid;
        };

        /// <summary>
        /// Checks that the application can be closed from the menu
        /// </summary>
        private static readonly Func<bool> CanExit = () => !ClientServiceLocator.IsConnected || CanSeeInternals();

        #endregion

        #region Main window events

        private static bool CanResolveServices()
        {
            // The && chain short-circuits, so the Resolve call at the end runs only after
            // CanResolve confirmed the access service is registered, and nothing is resolved while
            // disconnected.
            return ClientServiceLocator.IsConnected && ClientServiceLocator.IoC.CanResolve<IClientProtectionService>() &&
                   ClientServiceLocator.IoC.CanResolve<IClientAccessService>() &&
                   ClientServiceLocator.IoC.Resolve<IClientAccessService>().CheckAccess(Constants.ModuleTrayMenuAccessService);
        }

        #endregion

        #region Override

        /// <summary>
        /// Initializes menu items
        /// </summary>
        protected override void InitializeMenuItems()
        {
            // The settings model is captured once here; every Advanced submenu command below acts
            // on this same instance.
            var settingsVm = App.GetSettingsViewModel().GetSettingsModel();

            // The Advanced submenu uses the same gate as the Settings and Tools rows: tray-menu
            // access plus a license that is not blocked.
            var rules = new MenuRow
                            {
                                IsEnabled = () => CanSeeInternals() && IsLicenseValid(),
                                Header = Resources.TaskbarMenuAdvanced,
                                Children = new List<MenuRow>
                                {
                                    new MenuRow {Header = Resources.TaskbarMenuResetStatistics, Command = () => settingsVm.ResetStatistics()},
                                    new MenuRow {Header = Resources.TaskbarMenuResetSettings, Command = () => settingsVm.ResetSettings()},
                                    new MenuRow {Header = Resources.TaskbarMenuLoggingLevel, Children = new List<MenuRow>
                                    {
                                        new MenuRow
                                        {
                                            // The two logging-level rows behave like a radio pair.
                                            // Both IsChecked delegates read the same IsDebugMode
                                            // flag, so exactly one of them is checked at any time.
                                            Header = Resources.TaskbarMenuLoggingLevelDefault,
                                            IsChecked = () => !settingsVm.IsDebugMode,
                                            Command = () =>
                                            {
                                                // The flag is written only when it actually changes;
                                                // clicking the already-checked level does nothing.
                                                if (settingsVm.IsDebugMode)
                                                {
                                                    settingsVm.IsDebugMode = false;
                                                }
                                            }
                                        },
                                        new MenuRow
                                        {
                                            Header = Resources.TaskbarMenuLoggingLevelDebug,
                                            IsChecked = () => settingsVm.IsDebugMode,
                                            Command = () =>
                                            {
                                                // Same guard for the debug level: the flag is set
                                                // only if it is currently off.
                                                if (!settingsVm.IsDebugMode)
                                                {
                                                    settingsVm.IsDebugMode = true;
                                                }
                                            }
                                        }
                                    }},
                                    new MenuRow { Header = Resources.TaskbarMenuAdvancedSettings, Command = () => App.ShowInnerDialogView(new AdvancedSettingsEditDialogViewModel(null, null, advancedSettingsService), true)},
                                    new MenuRow {Header = Resources.TaskbarMenuExportLog, Command = () => settingsVm.ExportApplicationDiagnostics()}
                                }
                            };

            // Rows appear in this order. The update row is shown only while IsNewVersionAvailable
            // is true. The protection and exit commands are handed to FastThreadPool, so they run
            // off the thread that handles the menu click. "Exit without stop" is enabled only
            // while connected. "Exit" is also allowed when disconnected, and it passes the current
            // connection state as the first CloseApp argument.
            MenuRows = new List<MenuRow>
                           {
                               new MenuRow {Header = Resources.TaskbarMenuNewVersionAvaliable, Command = () => updateService.StartUpdate(), IsVisible = IsNewVersionAvailable, IsBold = () => true},
                               UpdateSeparator,
                               new MenuRow { Header = Resources.TaskbarMenuOpenSollenix, Command = App.ShowMainWindow, IsBold = () => true, IsEnabled = () => true},
                               Separator,
                               new MenuRow {IsEnabled = CanEnableFilteringWithoutCheck, Header = Resources.TaskbarMenuEnableProtection, Command = () => FastThreadPool.SubmitTask(App.EnableProtection)},
                               new MenuRow {IsEnabled = CanDisableFilteringWithoutCheck, Header = Resources.TaskbarMenuTemporarilyDisableProtection, Command = () => FastThreadPool.SubmitTask(App.TemporarilyDisableProtection)},
                               new MenuRow {IsEnabled = CanDisableFilteringWithoutCheck, Header = Resources.TaskbarMenuDisableProtection, Command = () => FastThreadPool.SubmitTask(App.DisableProtection)},
                               Separator,
                               new MenuRow { IsEnabled = () => CanSeeInternals() && IsLicenseValid(), Header = Resources.TaskbarMenuSettings, Command = () => App.ShowSettingsTab("SettingsGeneral") },
                               new MenuRow {IsEnabled = () => CanSeeInternals() && IsLicenseValid(), Header = Resources.TaskbarMenuTools, Children = new List<MenuRow>
                               {
                                   new MenuRow { Header = Resources.TaskbarMenuOpenFilteringLog, Command = App.ShowFilteringLog },
                                   new MenuRow { Header = Resources.TaskbarMenuOpenFilterEditor, Command = () => App.ShowRulesEditor(0, false) },
                                   new MenuRow { Header = Resources.TaskbarMenuOpenDnsEditor, Command = () => App.ShowRulesEditor(200000, true)}
                               }},
                               rules,
                               Separator,
                               new MenuRow {Header = Resources.TaskbarMenuCheckFilterUpdate, IsEnabled = () => CanUpdateFilters() && IsLicenseValid(), Command = App.ClientUpdateFilters},
                               new MenuRow {Header = Resources.TaskbarMenuCheckUpdate, IsEnabled = () => CanSeeInternals() && IsLicenseValid(), Command = App.CheckForUpdates},
                               Separator,
                               new MenuRow {Header = Resources.TaskbarMenuLastPopupMessage, Command = App.ShowLastPopupMessage, IsEnabled = CanShowLastPopup},
                               new MenuRow {Header = Resources.TaskbarMenuSupport, Command = App.ShowSupportPage},
                               new MenuRow {Header = Resources.TaskbarMenuAbout, Command = () => App.ShowAboutTab(false)},
                               Separator,
                               new MenuRow {IsEnabled = () => ClientServiceLocator.IsConnected, Header = Resources.TaskbarMenuExitWithoutStop, Command = () => FastThreadPool.SubmitTask(() => App.CloseApp(false, true))},
                               new MenuRow {IsEnabled = CanExit, Header = Resources.TaskbarMenuExit, Command = () => FastThreadPool.SubmitTask(() => App.CloseApp(ClientServiceLocator.IsConnected, true))}
                           };
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Configures context menu strip
        /// </summary>
        private void ConfigureContextMenuStrip()
        {
            // Replaces the strip's renderer with a fresh TrayMenuRenderer; called again on theme
            // changes so the menu is drawn with the current theme.
            ContextMenuStrip.Renderer = new TrayMenuRenderer();
        }

        /// <summary>
        /// Handles UI theme changed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnThemeChanged(object sender, EventArgs e)
        {
            // The renderer swap is marshalled to the UI thread, because the theme event may be
            // raised on any thread.
            WpfUtils.RunOnUiThread(ConfigureContextMenuStrip);
        }

        /// <summary>
        /// Updates the status of the menu items
        /// </summary>
        private void OnThrottleExecute()
        {
            // Runs when the throttle fires, which may be off the UI thread; the item status
            // refresh is marshalled back to it.
            WpfUtils.RunOnUiThread(UpdateItemsStatus);
        }

        /// <summary>
        /// Schedules the update of the menu items status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnStatusPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender and arguments are ignored, which is why UpdateIcon can call this with
            // nulls. Each notification is handed to ThrottleEvent under the
            // AppStatusUpdateThrottle key with a delay of AppStatusUpdateDelaySeconds, and the
            // item refresh happens when ThrottleEvent runs OnThrottleExecute, not once per
            // notification.
            ThrottleEvent.Throttle(AppStatusUpdateThrottle, OnThrottleExecute, TimeSpan.FromSeconds(AppStatusUpdateDelaySeconds));
        }

        /// <summary>
        /// Handles timer tick event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // SyncRoot is the same lock UpdateIcon holds, so a timer tick and an icon update never
            // write the tooltip at the same time.
            lock (SyncRoot)
            {
                // The tooltip is rebuilt on every tick, so its state line and filter-update text
                // track changes that raised no event.
                SetNotifyIconText(NotifyIcon, TaskbarTooltip);
            }
        }

        /// <summary>
        /// Handles double, left click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void ClickAction(object sender, MouseEventArgs e)
        {
            // Tests the Left flag, so a double click with any other button is logged and ignored.
            if ((e.Button & MouseButtons.Left) == 0)
            {
                Logger.Verbose("Right button is pressed");
                return;
            }

            // The 100 ms sleep runs on a pool thread, so the thread that raised the click is not
            // blocked; the main window is then shown through the UI thread.
            FastThreadPool.SubmitTask(() =>
            {
                Thread.Sleep(100);
                WpfUtils.RunOnUiThread(App.ShowMainWindow, true, true, DispatcherPriority.Normal);
            });

            Logger.Info("Open the main window from the tray, double click");
        }

        /// <summary>
        /// Force set <see cref="NotifyIcon.Text"/> for giving to more than 63 length text
        /// </summary>
        private static void SetNotifyIconText(NotifyIcon notifyIcon, string text)
        {
            // A null icon is silently skipped, so calls made before or after the icon exists do
            // nothing.
            if (notifyIcon is null)
            {
                return;
            }

            // Text of 128 characters or more throws, so at most 127 are accepted. UpdateIcon
            // catches and logs this, but the timer tick path does not.
            if (text.Length >= 128)
            {
                throw new ArgumentOutOfRangeException("Text limited to 127 characters");
            }

            // Set text using reflection.
            var t = typeof(NotifyIcon);
            // The public Text setter is bypassed; the method works only through the private
            // members looked up below.
            FieldInfo field, isCurrentField;

            // If the private "text" field exists, the new text is stored into it directly. If the
            // field is not found, nothing is stored and the method goes on.
            if ((field = t.GetField("text", BindingFlags.NonPublic | BindingFlags.Instance)) != null)
            {
                field.SetValue(notifyIcon, text);
            }

            // Without the private "added" field, the method cannot tell whether the icon is in the
            // tray, so it stops after storing the text.
            if ((isCurrentField = t.GetField("added", BindingFlags.NonPublic | BindingFlags.Instance)) is null)
            {
                return;
            }

            // If the icon is not currently added, storing the text is all that happens here.
            if (!(bool)isCurrentField.GetValue(notifyIcon))
                return;

            // Looks up the private UpdateIcon method; if it is absent, the stored text is left
            // without a refresh call.
            var method = t.GetMethod("UpdateIcon", BindingFlags.NonPublic | BindingFlags.Instance);

            if (method is null)
            {
                return;
            }

            // Invokes the private UpdateIcon with true so the icon already in the tray picks up
            // the text written above.
            method.Invoke(notifyIcon, new object[] { true });
        }

        /// <summary>
        /// Updates taskbar icon
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateIcon(object sender, PropertyChangedEventArgs e)
        {
            // Adapter for PropertyChanged events from the protection service; all event overloads
            // end in the same parameterless refresh.
            UpdateIcon();
        }

        /// <summary>
        /// Updates taskbar icon
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event argument</param>
        private void UpdateIcon(object sender, EventArgs e)
        {
            // Adapter for the update service's StateChanged event, so a newly found version
            // switches to the update icon.
            UpdateIcon();
        }

        /// <summary>
        /// Updates taskbar icon
        /// </summary>
        public void UpdateIcon()
        {
            try
            {
                lock (SyncRoot)
                {
                    // The icon is chosen by protection state. Enabled and DisabledTemporarily
                    // share the working icon, which becomes the update icon when the update info
                    // carries a version. A state not listed here keeps the previous icon.
                    switch (protectionService.State)
                    {
                        case ProtectionState.Enabled:
                        case ProtectionState.DisabledTemporarily:
                            NotifyIcon.Icon = GetIconByResourceName(
                                updateService.CurrentUpdateInfo?.Version == null
                                    ? "IconWorkTaskbar"
                                    : "IconUpdateTaskbar");
                            break;
                        case ProtectionState.DisabledAsLicenseExpired:
                        case ProtectionState.Disabled:
                            NotifyIcon.Icon = GetIconByResourceName("IconPauseTaskbar");
                            break;
                        case ProtectionState.DisabledDueToAnotherShell:
                            NotifyIcon.Icon = GetIconByResourceName("IconWarningTaskbar");
                            break;
                    }

                    // The tooltip is rewritten inside the same lock, so the icon and its text
                    // change together.
                    SetNotifyIconText(NotifyIcon, TaskbarTooltip);
                }

                // Called after the lock is released; it only schedules the throttled menu refresh,
                // so the rows catch up with the new state later.
                OnStatusPropertyChanged(null, null);
            }
            catch (Exception ex)
            {
                // Any failure, including the length check in SetNotifyIconText, is logged and does
                // not propagate to the event source.
                Logger.Error("Error while updating icon: {0}", ex);
            }
        }

        protected override void SubscribeToEvents()
        {
            // Base subscriptions run first; UnsubscribeFromEvents mirrors this order.
            base.SubscribeToEvents();

            NotifyIcon.MouseDoubleClick += ClickAction;
            updateService.StateChanged += UpdateIcon;
            UserPreferences.OnThemeChanged += OnThemeChanged;
            // MainVm is static and is dereferenced here, so it must be assigned before the menu
            // subscribes.
            MainVm.PropertyChanged += OnStatusPropertyChanged;
            ((INotifyPropertyChanged)advancedSettingsService).PropertyChanged += OnStatusPropertyChanged;
            ((INotifyPropertyChanged)licenseService).PropertyChanged += OnStatusPropertyChanged;
            ((INotifyPropertyChanged)userscriptService).PropertyChanged += OnStatusPropertyChanged;
            ((INotifyPropertyChanged)accessService).PropertyChanged += OnStatusPropertyChanged;
            ((INotifyPropertyChanged)protectionService).PropertyChanged += UpdateIcon;
            // A new timer is created on each subscription; with a three-second interval, the
            // tooltip lags a silent change by at most about three seconds.
            timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
            timer.Tick += OnTimerTick;
            timer.Start();
        }

        protected override void UnsubscribeFromEvents()
        {
            base.UnsubscribeFromEvents();

            // Removes the same handlers SubscribeToEvents added; the lambdas and method groups
            // match by target and method.
            NotifyIcon.MouseDoubleClick -= ClickAction;
            updateService.StateChanged -= UpdateIcon;
            UserPreferences.OnThemeChanged -= OnThemeChanged;
            MainVm.PropertyChanged -= OnStatusPropertyChanged;
            ((INotifyPropertyChanged)advancedSettingsService).PropertyChanged -= OnStatusPropertyChanged;
            ((INotifyPropertyChanged)licenseService).PropertyChanged -= OnStatusPropertyChanged;
            ((INotifyPropertyChanged)userscriptService).PropertyChanged -= OnStatusPropertyChanged;
            ((INotifyPropertyChanged)accessService).PropertyChanged -= OnStatusPropertyChanged;
            ((INotifyPropertyChanged)protectionService).PropertyChanged -= UpdateIcon;
            // Only the Tick handler is detached here; the timer object itself is left as it is.
            timer.Tick -= OnTimerTick;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Secondary text for taskbar
        /// </summary>
        protected override string TaskbarTooltip
        {
            get
            {
                try
                {
                    // When disconnected, the method falls through to the version-only text at the
                    // end.
                    if (ClientServiceLocator.IsConnected)
                    {
                        string state;

                        // Every disabled-type state, including DisabledTemporarily, shows
                        // "protection disabled". Note that UpdateIcon still shows the working icon
                        // for DisabledTemporarily.
                        if (protectionService.State == ProtectionState.DisabledDueToAnotherShell ||
                            protectionService.State == ProtectionState.Disabled ||
                            protectionService.State == ProtectionState.DisabledTemporarily ||
                            protectionService.State == ProtectionState.DisabledAsLicenseExpired)
                        {
                            state = Resources.MainWindowProtectionDisabled;
                        }
                        else
                        {
                            state = Resources.MainWindowProtectionEnabled;
                        }

                        string lastUpdateMessage;

                        // DateTime.MinValue means no filter update has been recorded, so the third
                        // line stays empty.
                        if (filterSubscriptionService.LastFilterUpdateTime == DateTime.MinValue)
                        {
                            lastUpdateMessage = string.Empty;
                        }
                        else
                        {
                            // The last update time is formatted by TimeSpanConverter and placed
                            // into the "filters were updated" resource string.
                            var converter = new TimeSpanConverter();

                            lastUpdateMessage = string.Format(Resources.MainWindowFiltersWereUpdated,
                                converter.Convert(filterSubscriptionService.LastFilterUpdateTime, null,
                                    null, null));
                        }

                        // Builds three CRLF-separated lines: product and version, protection
                        // state, and filter-update text. The last line may be empty, which leaves
                        // a trailing line break.
                        string text = string.Format("SolleNix {0}\r\n{1}\r\n{2}", ApplicationUtils.ShownVersion, state, lastUpdateMessage);

                        return text;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while reading the services is logged as a warning, and the short
                    // fallback text is used.
                    Logger.Warn("Can't get tooltip for taskbar. Error:{0}", ex);
                }

                // Reached when disconnected or after an error; it holds only the product name and
                // shown version.
                return "SolleNix " + ApplicationUtils.ShownVersion;
            }
        }

        /// <summary>
        /// Checks that a new version of the application is available
        /// </summary>
        private bool IsNewVersionAvailable()
        {
            // Without tray-menu access, the update row stays hidden even when an update exists.
            if (!CanSeeInternals())
                return false;

            // Uses the same non-null version test that makes UpdateIcon show the update icon, so
            // the row and the icon agree.
            return updateService.CurrentUpdateInfo?.Version != null;
        }

        /// <summary>
        /// Checks that it is possible to show the last popup this machine;
        /// </summary>
        private bool CanShowLastPopup()
        {
            // The row needs tray-menu access and a last popup that the notification service
            // reports as showable.
            return CanSeeInternals() && notificationService.IsPossibleToShowLastPopup;
        }

        #endregion
    }
}
