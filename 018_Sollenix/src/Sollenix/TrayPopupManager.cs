/*
 * Builds the application's tray toast notifications from service messages and shows them, plus one
 * separate HTML push-notification window. Each public Show method fills a ToastNotification with a
 * type, localized title and text, and optional primary and secondary actions; those lambdas run
 * only when the user clicks, and they open app tabs, open browser links or change settings through
 * the injected services. Every toast passes through the private ShowToast, which holds it in a
 * queue while the Windows advanced settings storage has no value yet. The storage's Reloaded event
 * then flushes that queue, and the same storage supplies the EnablePopupNotifications flag behind
 * AreNotificationsEnabled. The constructor subscribes to Reloaded and Dispose unsubscribes.
 */
namespace Sollenix
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Media;
    using System.Text;
    using System.Windows.Threading;

    using Sollenix.Commons;
    using Sollenix.Commons.Application;
    using Sollenix.Commons.Localization;
    using Sollenix.Commons.Model.AdBlocker;
    using Sollenix.Commons.Model.License;
    using Sollenix.Commons.Settings;
    using Sollenix.Global.Model.License;
    using Sollenix.Global.Model.Protobuf;
    using Sollenix.Ipc.Events;
    using Sollenix.UI.Properties;
    using SolleNix.Sciter;
    using SolleNix.Sciter.Types;
    using Sollenix.UI;
    using Sollenix.UI.Command;
    using Sollenix.UI.Converters;
    using Sollenix.UI.Events;
    using Sollenix.UI.Model;
    using Sollenix.UI.Service;
    using Sollenix.UI.SciterMapping.SourceModelStorage;
    using Sollenix.View.NotificationWindow;

    using SolleNix.Utils.Base;
    using SolleNix.Utils.Base.DateTimeProviders;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Network;
    using SolleNix.Utils.Base.Utils;
    using SolleNix.Utils.Files;
    using SolleNix.Utils.Lang;
    using SolleNix.Utils.UI.Tray;
    using Sollenix.UI.Toast;
    using SolleNix.Utils.UI.Wpf;
    using SolleNix.Utils.Windows;
    using SolleNix.Utils.Workaround;
    using Sollenix.AppCommands;
    using Sollenix.Formatters;
    using Domains = SolleNix.Sciter.Types.Domains;
    using LicenseStatus = Sollenix.Global.Model.License.LicenseStatus;
    using Localization = Sollenix.Commons.Culture.Localization;
    using LocalizationHelper = Sollenix.Commons.Localization.LocalizationHelper;
    using WindowsAdvancedSettings = Sollenix.Global.Model.Protobuf.WindowsAdvancedSettings;
    using WindowsTools = SolleNix.Utils.Windows.WindowsTools;

    /// <summary>
    /// Tray popup manager for SolleNix.
    /// </summary>
    public class TrayPopupManager : TrayPopupManagerBase
    {
        /// <summary>
        /// Read when the block popup is built, for the sound setting, and written from click
        /// handlers that reinstall the SSL certificate or turn off language filter auto-detection.
        /// </summary>
        private readonly IClientSettingsService m_SettingsService;
        private readonly IRouterCallbackService m_RouterCallbackService;
        /// <summary>
        /// Only CurrentUpdateInfo is read from it, to choose between the "update available" and
        /// "latest version" texts.
        /// </summary>
        private readonly IClientUpdateServiceLocal m_UpdateService;
        /// <summary>
        /// Serves two roles: a null value from GetValue() means the settings are not loaded yet, so
        /// ShowToast queues toasts instead of showing them. Its Reloaded event is the signal that
        /// flushes that queue.
        /// </summary>
        private readonly IReloadableStorage<WindowsAdvancedSettings> m_WindowsAdvancedSettingsStorage;
        /// <summary>
        /// Used together with the EV exclusions service in the EV certificate click handler, which
        /// reads the network settings and writes them back around the exclusion update.
        /// </summary>
        private readonly INetworkSettingsService m_NetworkSettingsService;
        /// <summary>
        /// Its current LicenseInfo status decides the trial or license wording and links in the
        /// expiring-license popup.
        /// </summary>
        private readonly IClientLicenseService m_LicenseService;
        private readonly IClientEvExclusionsService m_EvExclusionsService;
        /// <summary>
        /// Holds toasts requested before the settings storage has a value, in arrival order.
        /// ConcurrentQueue allows enqueueing from any caller thread while the Reloaded handler
        /// dequeues, without locks.
        /// </summary>
        private readonly ConcurrentQueue<ToastNotification> m_PendingNotifications;

        /// <summary>
        /// Initializes a new instance of the <see cref="TrayPopupManager"/> class.
        /// </summary>
        public TrayPopupManager(
            IClientSettingsService settingsService,
            IClientUpdateServiceLocal updateService,
            IToastNotificationManager toastNotificationManager,
            IRouterCallbackService routerCallbackService,
            IReloadableStorage<WindowsAdvancedSettings> windowsAdvancedSettingsStorage,
            INetworkSettingsService networkSettingsService,
            IClientLicenseService licenseService,
            IClientEvExclusionsService evExclusionsService)
            : base(toastNotificationManager)
        {
            Logger.Verbose(nameof(TrayPopupManager));

            this.m_SettingsService = settingsService;
            this.m_UpdateService = updateService;
            this.m_RouterCallbackService = routerCallbackService;
            this.m_WindowsAdvancedSettingsStorage = windowsAdvancedSettingsStorage;
            this.m_NetworkSettingsService = networkSettingsService;
            this.m_LicenseService = licenseService;
            this.m_EvExclusionsService = evExclusionsService;

            // The queue is created before the Reloaded subscription below, so a reload raised
            // right after subscribing already finds a queue to drain.
            this.m_PendingNotifications = new ConcurrentQueue<ToastNotification>();

            // Subscribes for the object's lifetime; Dispose removes this handler before disposing
            // the base.
            this.m_WindowsAdvancedSettingsStorage.Reloaded += this.OnWindowsAdvancedSettingsStorageReloaded;
        }

        /// <summary>
        /// Shows push notification.
        /// </summary>
        public void ShowPushNotification(PushNotificationUI pushNotificationToShow)
        {
            // Without a loaded Windows shell the window is not created at all. The title is logged
            // and the notification is dropped, not queued.
            if (!WindowsTools.IsWindowsShellLoaded())
            {
                Logger.Warn(nameof(this.ShowPushNotification), pushNotificationToShow.Title);
                return;
            }

            // Sizes the embedded browser from the notification's own width and height. This path
            // bypasses ShowToast, so neither the pending queue nor AreNotificationsEnabled applies
            // to it.
            var notificationWindow = new NotificationWindow
                                         {
                                             WBrowser =
                                                 {
                                                     Width = pushNotificationToShow.Width,
                                                     Height = pushNotificationToShow.Height
                                                 } 
                                         };

            // Navigation, title and Show are marshalled to the UI thread through
            // WpfUtils.RunOnUiThread.
            WpfUtils.RunOnUiThread(() =>
                {
                    notificationWindow.WBrowser.NavigateToString(pushNotificationToShow.DocumentHtml);
                    notificationWindow.NotificationTitle.Text = pushNotificationToShow.Title;
                    notificationWindow.Show();
                });
        }

        /// <summary>
        /// Shows the block request popup.
        /// </summary>
        /// <param name="serviceUnsafeRequestBlockedMessage">The service unsafe request blocked message.</param>
        public void ShowBlockRequestPopup(ServiceUnsafeRequestBlockedMessage serviceUnsafeRequestBlockedMessage)
        {
            // Runs only on click. It reduces the blocked URL to its host and appends it as the url
            // query parameter of the report link, so the path and query of the original request
            // are not sent.
            Action onClick = () =>
                {
                    var host = UrlUtils.GetHost(serviceUnsafeRequestBlockedMessage.RequestUrl);
                    App.OpenBrowser(ForwardLinks.WebsiteReportLinkFromPopup + "?url=" + host);
                };

            // Text is the description, a space, the site label, three spaces and then the full
            // blocked URL, not just the host.
            var text = Resources.UnsafePopupDescription + " " + Resources.UnsafePopupSiteUrl + "   " +
                       serviceUnsafeRequestBlockedMessage.RequestUrl;

            // The sound setting is read once, when the toast is built. A later change does not
            // affect a toast that is already queued.
            var soundNotificationsEnabled = m_SettingsService.ProtectionSettings.IsSoundNotificationsEnabled;

            // Audio is a SoundPlayer over the embedded alarm resource only when sound
            // notifications are on; otherwise it is null. The primary action has a null Text and
            // carries only the click handler.
            var toastNotification = new ToastNotification
                {
                    Type = ToastNotificationType.Warn,
                    Text = text,
                    Title = Resources.UnsafePopupThreatBlocked,
                    PrimaryAction = new ToastAction
                        {
                            Action = onClick,
                            Text = null
                        },
                    Audio = soundNotificationsEnabled ? new SoundPlayer(Properties.Resources.Alarm) : null
                };

            ShowToast(toastNotification);
        }

        /// <summary>
        /// Reports false while the storage has no value yet. Once it is loaded, the result follows
        /// the EnablePopupNotifications setting.
        /// </summary>
        protected override bool AreNotificationsEnabled =>
            this.m_WindowsAdvancedSettingsStorage.GetValue()?.EnablePopupNotifications.Value ?? false;

        /// <summary>
        /// Shows updated program popup.
        /// </summary>
        public void ShowUpdatedProgramPopup()
        {
            // Counts as updated only when update info exists and carries a non-null Version. A
            // null CurrentUpdateInfo selects the "last version used" text.
            var updated = m_UpdateService.CurrentUpdateInfo?.Version != null;

            // Both outcomes share the same title and a "More" action that opens the Updates tab.
            var toastNotification = new ToastNotification
                {
                    Type = ToastNotificationType.Info,
                    Text = updated ? Resources.AboutDialogUpdateAvailable : Resources.AboutDialogLastVersionUsed,
                    Title = Resources.UpdateBaloonCheckTitle,
                    PrimaryAction = new ToastAction
                        {
                            Action = () => App.OpenTab(RouteName.Updates),
                            Text = Resources.More
                        }
                };

            ShowToast(toastNotification);
        }

        public void ShowOldOsUpdateWarning()
        {
            // Informational toast whose action opens the external page about ending support for
            // old operating systems in the browser.
            var toastNotification = new ToastNotification
                {
                    Type = ToastNotificationType.Info,
                    Text = Resources.OldOsUpdateWarningText,
                    Title = Resources.OldOsUpdateWarningTitle,
                    PrimaryAction = new ToastAction
                        {
                            Action = () => BrowserUtils.OpenBrowser(ForwardLinks.OldOsCeaseLink),
                            Text = Resources.More
                        }
                };

            ShowToast(toastNotification);
        }

        /// <summary>
        /// Shows updated filters and extensions popup.
        /// </summary>
        /// <param name="updateFilters">The update filters.</param>
        /// <param name="updatedExtensions">The updated extensions.</param>
        public void ShowUpdatedFiltersAndExtensionsPopup(
            System.Collections.Generic.List<UpdateResultUI> updateFilters,
            System.Collections.Generic.List<UpdateResultUI> updatedExtensions)
        {
            // Adds up the entries flagged Updated in both lists, and a null list counts as zero.
            // For example, 2 of 3 filters updated plus 1 of 1 extension gives 3.
            var filtersCount = (updateFilters?.Count(x => x.Updated) ?? 0) +
                               (updatedExtensions?.Count(x => x.Updated) ?? 0);
            // A positive total is formatted into the success template, such as 3 into "{0}". Zero,
            // including two null lists, selects the fixed "not found" text.
            var message = filtersCount > 0
                              ? string.Format(Resources.TrayUpdateSuccessBallonMessageFormat, filtersCount)
                              : Resources.TrayUpdateNotFoundBallonMessageFormat;

            var toastNotification = new ToastNotification
                {
                    Type = ToastNotificationType.Info,
                    Text = message,
                    Title = Resources.UpdateBaloonCheckTitle,
                    PrimaryAction = new ToastAction
                        {
                            Action = () => App.OpenTab(RouteName.Updates),
                            Text = Resources.More
                        }
                };

            ShowToast(toastNotification);
        }

        /// <summary>
        /// Shows EV certificate was ignored popup.
        /// </summary>
        /// <param name="message">The message.</param>
        public void ShowEvCertificateIgnoredPopup(ServiceEvCertificateIgnoredMessage message)
        {
            // The certificate's domain from the message is formatted into the description.
            var description = string.Format(Resources.EvCertificateIgnoredPopupDescription, message.Domain);

            var toastNotification = new ToastNotification
                {
                    Type = ToastNotificationType.Info,
                    Title = Resources.EvCertificateIgnoredPopupTitle,
                    Text = description,
                    PrimaryAction = new ToastAction
                        {
                            Action = () =>
                                {
                                    // Builds a single exclusion entry for the message's domain. A
                                    // fresh GUID string is used as its Uid each time the button is
                                    // clicked.
                                    var domain = new SolleNix.Sciter.Types.Domain(message.Domain, true) {Uid = Guid.NewGuid().ToString()};
                                    // Takes a snapshot of the network settings before the
                                    // exclusion is added; it is written back unchanged after
                                    // AddOrUpdateExclusions.
                                    var networkSettings = m_NetworkSettingsService.GetNetworkSettings(EmptyValue.Instance);
                                    m_EvExclusionsService.AddOrUpdateExclusions(new Domains{Domains_ = {domain}});
                                    // Writes the settings snapshot taken before the exclusion
                                    // update back to the network settings service.
                                    m_NetworkSettingsService.SetNetworkSettings(networkSettings);

                                    // Navigation happens last, after both service calls return.
                                    App.OpenTab(RouteName.SettingsNetwork);
                                },
                            Text = Resources.EvFilterAnywayPopupButtonTitle
                        }
                };

            ShowToast(toastNotification);
        }

        /// <summary>
        /// Shows unknown certificate detected popup.
        /// </summary>
        /// <param name="serviceUnknownCertificateDetectedMessage">The service unknown certificate detected message.</param>
        public void ShowUnknownCertificateDetectedPopup(
            ServiceUnknownCertificateDetectedMessage serviceUnknownCertificateDetectedMessage)
        {
            // The application named in the message is formatted into the description template.
            var description = string.Format(
                Resources.UnknowCertificateDetectedPopupDescription,
                serviceUnknownCertificateDetectedMessage.App);

            var toastNotification = new ToastNotification
                {
                    Type = ToastNotificationType.Info,
                    Title = Resources.UnknowCertificateDetectedPopupTitle,
                    Text = description,
                    PrimaryAction = new ToastAction
                        {
                            Action = () =>
                                {
                                    // Requests the certificate reinstall first, then opens the
                                    // HTTPS filtering tab so the user lands on the related
                                    // settings.
                                    this.m_SettingsService.ReinstallSslCertificate();
                                    App.OpenTab(RouteName.SettingsHttpsFiltering);
                                },
                            Text = Resources.UnknowCertificateDetectedPopupButtonTitle
                        }
                };

            this.ShowToast(toastNotification);
        }

        /// <summary>
        /// Shows update success popup.
        /// </summary>
        public void ShowUpdateSuccessPopup(ServiceUpdateSuccessMessage updateSuccessMessage)
        {
            // The version shown comes from ApplicationUtils.ShownVersion, not from the message.
            var description = string.Format(
                Resources.UpdateSuccessBallonMessageFormat,
                ApplicationUtils.ShownVersion);

            // When the message reports the WFP driver as not enabled, the driver-switch
            // description is added on a new line under the version text.
            if (!updateSuccessMessage.IsWfpDriverEnabled)
            {
                description += Environment.NewLine + Resources.NetworkSettingsSwitchDriverConfirmationDescription;
            }

            var toastNotification = new ToastNotification
            {
                Type = ToastNotificationType.Info,
                Text = description,
                Title = Resources.UpdateBaloonSuccessTitle,
                PrimaryAction = new ToastAction
                    {
                        Action = () =>
                        {
                            // Opens the release notes URL carried by the message through
                            // OpenBrowserCommand; the URL is read at click time from the captured
                            // message.
                            var openBrowserCommand = new OpenBrowserCommand();
                            openBrowserCommand.Execute(updateSuccessMessage.ReleaseNotesUrl);
                        },
                        Text = Resources.AboutDialogWhatsNewButton
                    }
            };

            this.ShowToast(toastNotification);
        }

        /// <summary>
        /// Shows Critical update error popup.
        /// </summary>
        public void ShowCriticalUpdateErrorPopup(string updateVersion)
        {
            // The given version is formatted into the error template. There is no action, so the
            // toast is informational only.
            var description = string.Format(Resources.CriticalUpdateErrorPopupTextTemplate, updateVersion);

            var toastNotification = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = description,
                Title = Resources.CriticalUpdateErrorPopupHeader
            };

            this.ShowToast(toastNotification);
        }

        /// <summary>
        /// Shows download update error popup.
        /// </summary>
        public void ShowDownloadUpdateErrorPopup(string version)
        {
            // Starts with the text that has no version and swaps in the formatted template only
            // when a non-empty version is given. Null and "" both keep the no-version text.
            var description = Resources.UpdateDownloadFailedPopupNoVersionText;
            if (!string.IsNullOrEmpty(version))
            {
                description = string.Format(Resources.UpdateDownloadFailedPopupWithVersionTextTemplate, version);
            }

            var toastNotification = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = description,
                Title = Resources.UpdateDownloadFailedPopupHeader
            };

            this.ShowToast(toastNotification);
        }

        /// <summary>
        /// Shows check update error popup.
        /// </summary>
        public void ShowCheckUpdateErrorPopup()
        {
            // Fixed error text with no action and no parameters.
            var toastNotification = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = Resources.UpdateCheckFailedPopupText,
                Title = Resources.UpdateCheckFailedPopupHeader
            };

            this.ShowToast(toastNotification);
        }

        /// <summary>
        /// Shows general update error popup.
        /// </summary>
        public void ShowGeneralUpdateError(string version)
        {
            // Same fallback as the download error: a null or empty version keeps the text without
            // a version.
            var description = Resources.UpdateFailedPopupNoVersionText;
            if (!string.IsNullOrEmpty(version))
            {
                description = string.Format(Resources.UpdateFailedPopupWithVersionTextTemplate, version);
            }

            // Reuses the critical update error header as its title.
            var toastNotification = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = description,
                Title = Resources.CriticalUpdateErrorPopupHeader
            };

            this.ShowToast(toastNotification);
        }

        /// <summary>
        /// Shows driver failed popup.
        /// </summary>
        public void ShowDriverFailedPopup()
        {
            // A filtering start failure is shown under the connection error title, with no action.
            var toastNotification = new ToastNotification
                                        {
                                            Type = ToastNotificationType.Error,
                                            Text = Resources.StartFilteringFailedMessage,
                                            Title = Resources.PopupConnectionErrorTitle
                                        };
            this.ShowToast(toastNotification);
        }

        /// <summary>
        /// Shows hide window popup.
        /// </summary>
        public void ShowHideWindowPopup()
        {
            // Fixed informational text with no action.
            var toastNotification = new ToastNotification
                {
                    Type = ToastNotificationType.Info,
                    Text = Resources.ShowHideWindowNotificationDescription,
                    Title = Resources.ShowHideWindowNotificationTitle
                };

            this.ShowToast(toastNotification);
        }

        /// <summary>
        /// Shows trial started popup.
        /// </summary>
        /// <param name="daysToExpire">The days to expire.</param>
        public void ShowTrialStartedPopup(int daysToExpire)
        {
            // Start and finish are both logged, which brackets the ShowToast call in the logs.
            Logger.Info(nameof(this.ShowTrialStartedPopup));

            // DeclensionUtils picks one of three templates (singular, dual, plural) for the day
            // count in the current application language. The chosen template is then formatted
            // with that same count.
            var description = string.Format(
                DeclensionUtils.ChooseDeclensionForNumber(
                    daysToExpire,
                    Localization.ApplicationLanguage,
                    Resources.ExperimentTrialStartedPopupTextSingular,
                    Resources.ExperimentTrialStartedPopupTextDual,
                    Resources.ExperimentTrialStartedPopupTextPlural),
                daysToExpire);

            var toastNotification = new ToastNotification
                {
                    Type = ToastNotificationType.Info,
                    Text = description,
                    Title = Resources.ExperimentTrialStartedPopupHeader
                };

            this.ShowToast(toastNotification);

            Logger.Info(nameof(this.ShowTrialStartedPopup), "finished");
        }

        /// <summary>
        /// Shows the license expiring popup.
        /// </summary>
        /// <param name="message">The message.</param>
        public void ShowLicenseExpiringPopup(ClientLicenseExpiringMessage message)
        {
            // Trial status comes from the license service's current info. The expiration date used
            // below comes from the message's own LicenseInfo.
            var licenseInfo = this.m_LicenseService.LicenseInfo;
            var isTrial = LicenseStatus.Trial == licenseInfo.Status;

            // The title template receives the localized word "Trial" or "License" according to
            // that status.
            var appUnvTitle = string.Format(Resources.TrialExpiringPopupTitle, isTrial ? Resources.Trial : Resources.License);

            var tsConverter = new TimeSpanConverter();
            // The remaining-time text comes from TimeSpanConverter, called with the current time
            // as the value and the message's expiration date as the parameter, and is placed into
            // the expiring template.
            var text = string.Format(
                Resources.TrialExpiringPopupText,
                tsConverter.Convert(DateTimeUtils.Now, null, message.LicenseInfo.ExpirationDate, null));

            // The primary button reads Purchase for a trial and Extend otherwise. The secondary
            // button always opens the license settings tab for activation.
            var toast = new ToastNotification
                {
                    Type = ToastNotificationType.Info,
                    Text = text,
                    Title = appUnvTitle,
                    PrimaryAction = new ToastAction
                        {
                            Text = isTrial ? Resources.Purchase : Resources.Extend,
                            Action = () =>
                                {
                                    var openBrowserCommand = new OpenBrowserCommand();
                                    // String concatenation binds tighter than the conditional, so
                                    // "?appkey=" plus the key is appended only to the prolongation
                                    // link. A trial opens the purchase link with no key.
                                    openBrowserCommand.Execute(
                                        isTrial
                                            ? ForwardLinks.PurchaseExpiringTrialPopupLink
                                            : ForwardLinks.ProlongateExpiringPopupLink + "?appkey=" +
                                              licenseInfo.ApplicationKey);
                                }
                        },
                    SecondaryAction = new ToastAction
                        {
                            Text = Resources.Activate,
                            Action = () => App.OpenTab(RouteName.SettingsLicense)
                        }
                };

            ShowToast(toast);
        }

        /// <summary>
        /// Shows advanced settings save error popup.
        /// </summary>
        public void ShowAdvancedSettingsSaveErrorPopup()
        {
            // Error toast whose action, which has no button text, opens the advanced settings tab.
            var toastNotification = new ToastNotification
                {
                    Type = ToastNotificationType.Error,
                    Text = Resources.AdvancedSettingsSaveErrorText,
                    Title = Resources.AdvancedSettingsSaveErrorTitle,
                    PrimaryAction = new ToastAction
                        {
                            Action = () => App.OpenTab(RouteName.SettingsAdvanced)
                        }
                };
            this.ShowToast(toastNotification);
        }

        /// <summary>
        /// Shows settings backup popup.
        /// </summary>
        public void ShowSettingsUpgradeFailedPopup()
        {
            // The service backup directory path is formatted into the text, and the button opens
            // that same directory.
            var description = string.Format(Resources.SettingsUpgradeFailedPopupText, Locations.ServiceBackupDirectory);

            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Info,
                Text = description,
                Title = Resources.SettingsUpgradeFailedPopupTitle,
                PrimaryAction = new ToastAction
                {
                    Text = Resources.OpenFolder,
                    Action = () => DirectoryUtils.OpenDirectory(Locations.ServiceBackupDirectory)
                }
            };

            ShowToast(toast);
        }

        /// <summary>
        /// Shows license expired message.
        /// </summary>
        public void ShowLicenseExpiredPopup(ClientLicenseExpiredMessage message)
        {
            var appUnvTitle = Resources.SolleNixDoesNotWork;

            // Here trial is decided by an empty or null ApplicationKey in the message, not by the
            // license service status used in the expiring popup.
            var isTrial = string.IsNullOrEmpty(message.LicenseInfo.ApplicationKey);

            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Warn,
                Text = isTrial
                           ? Resources.TrialExpired
                           : Resources.LicenseExpired,
                Title = appUnvTitle,
                PrimaryAction = new ToastAction
                {
                    Text = isTrial
                               ? Resources.Purchase
                               : Resources.Renew,
                    Action = () =>
                        {
                            var openBrowserCommand = new OpenBrowserCommand();
                            // As in the expiring popup, only the renewal link gets "?appkey=" plus
                            // the message's key. The trial branch opens the purchase link
                            // unchanged.
                            openBrowserCommand.Execute(
                                isTrial
                                    ? ForwardLinks.PurchaseExpiredTrialPopupLink
                                    : ForwardLinks.ProlongateExpiredPopupLink + "?appkey=" +
                                      message.LicenseInfo.ApplicationKey);
                    }
                }
            };

            ShowToast(toast);
        }

        /// <summary>
        /// Language specific filter automatically enabled popup
        /// </summary>
        /// <param name="activatedFilter">Language specific filter automatically enabled message</param>
        public void ShowLanguageSpecificFilterAutoActivatedPopup(ServiceLanguageSpecificFilterEnabledMessage activatedFilter)
        {
            string description;
            // The detected subscriptions decide between the single-filter and multi-filter
            // templates.
            var filters = activatedFilter.DetectedFilterSubscriptions;

            // Exactly one filter uses the singular template with its localized name. Any other
            // count, including zero, goes to the list branch.
            if (filters.Count == 1)
            {
                var detectedFilter = filters[0];
                var filterName = LocalizationHelper.GetFilterNameByFilterId(detectedFilter.FilterId, detectedFilter.FilterType);

                description = string.Format(Resources.FilterAutomaticalyActivatedPopupContent, filterName);
            }
            else
            {
                // Each filter name is wrapped in double quotes and names are separated by CRLF.
                // For example, two filters A and B become "A", a line break, then "B". An empty
                // list formats the template with an empty string.
                var sb = new StringBuilder();

                foreach (var filter in filters)
                {
                    if (sb.Length > 0)
                    {
                        // Checking sb.Length before appending puts the separator between names
                        // only, never before the first one.
                        sb.Append("\r\n");
                    }

                    sb.Append("\"");
                    sb.Append(LocalizationHelper.GetFilterNameByFilterId(filter.FilterId, filter.FilterType));
                    sb.Append("\"");
                }

                // The whole quoted list is passed as the single format argument of the plural
                // template.
                description = string.Format(Resources.FiltersAutomaticalyActivatedPopupContent, sb);
            }

            var toast = new ToastNotification
                            {
                                Type = ToastNotificationType.Info,
                                Text = description,
                                Title = Resources.FilterAutomaticalyActivatedPopupTitle,
                                PrimaryAction = new ToastAction
                                                    {
                                                        Action = () => App.OpenTab(RouteName.ProtectionAdBlocking),
                                                        Text = Resources.More
                                                    },
                                SecondaryAction = new ToastAction
                                                      {
                                                          Action = () =>
                                                              {
                                                                  // Clicking turns off language-filter auto-detection
                                                                  // in the protection settings. The filters already
                                                                  // enabled are not changed here.
                                                                  this.m_SettingsService.ProtectionSettings.IsLanguagesFiltersAutoDetectionEnabled = false;
                                                              },
                                                          Text = Resources.DisableAutoActivationPopupButton
                                                      }
                            };

            this.ShowToast(toast);
        }

        /// <summary>
        /// User filter changed from browser api popup notification.
        /// </summary>
        /// <param name="serviceMessage">Service message with changed user filter rule.</param>
        public void ShowBrowserApiFilterRuleChangedPopup(ServiceBrowserApiFilterRuleChangedMessage serviceMessage)
        {
            // Prefers the old rule text and falls back to the new one, so for a removal the
            // removed rule is shown.
            var ruleText = serviceMessage.OldRuleText ?? serviceMessage.NewRuleText;
            // A missing old rule means the rule was added. This flag also picks between the
            // protection-disabled and protection-enabled wording in the domain branch.
            var added = serviceMessage.OldRuleText == null;

            var text = new StringBuilder();

            // The three message kinds are checked in priority order: a URL whose rules were
            // cleaned, then a domain whose filtering status changed, then a plain rule change.
            if (!string.IsNullOrEmpty(serviceMessage.UrlForRemovingRules))
            {
                text.AppendFormat(Resources.BrowserApiUserFilterCleaned, serviceMessage.UrlForRemovingRules);
            }
            else if (!string.IsNullOrEmpty(serviceMessage.FilteringStatusChangedDomain))
            {
                // An added rule selects the "protection disabled" template for the domain, and a
                // removed rule selects "protection enabled".
                text.AppendFormat(
                    added ? Resources.BrowserApiUserFilterProtectionDisabled : Resources.BrowserApiUserFilterProtectionEnabled,
                    serviceMessage.FilteringStatusChangedDomain);
            }
            else
            {
                text.AppendLine(added ? Resources.BrowserApiUserFilterChangedMessageRuleAdded : Resources.BrowserApiUserFilterChangedMessageRuleRemoved);
                // The rule is shown on its own line after the added or removed heading, passed
                // through CutToMaximumLength with a limit of 60 and "..." as the suffix.
                text.Append(StringUtils.CutToMaximumLength(ruleText, 60, "..."));
            }

            // Whatever branch built the text, the button opens the rules editor on the user
            // filter.
            var toast = new ToastNotification
                {
                    Type = ToastNotificationType.Info,
                    Text = text.ToString(),
                    Title = Resources.BrowserApiUserFilterChangedCaption,
                    PrimaryAction = new ToastAction
                    {
                        Action = () => App.ShowRulesEditor(RustConstants.UserFilterId, FilterSubscriptionType.Standard),
                        Text = Resources.BrowserApiUserFilterChangedOpenUserFilterButtonText
                    }
                };

            this.ShowToast(toast);
        }

        /// <summary>
        /// Parental control not authorized popup notification.
        /// </summary>
        public void ShowBrowserApiNotAuthorizedPopup()
        {
            // Warning with fixed texts and no action.
            var toast = new ToastNotification
                {
                    Type = ToastNotificationType.Warn,
                    Text = Resources.BrowserApiParentalControlNotAuthorizedText,
                    Title = Resources.BrowserApiAccessServiceNotAuthorizedHeaderText
                };

            this.ShowToast(toast);
        }

        /// <summary>
        /// Https filtering status changed from browser api popup notification.
        /// </summary>
        /// <param name="serviceMessage">Https filtering status changed browser api message.</param>
        public void ShowHttpsFilteringStatusChangedPopup(ServiceHttpsFilteringStatusChangedMessage serviceMessage)
        {
            var text = new StringBuilder();
            // The enabled flag picks the template and the domain is formatted into it.
            text.AppendFormat(serviceMessage.IsEnabled ? Resources.HttpsFilteringStatusEnabled : Resources.HttpsFilteringStatusDisabled, serviceMessage.Domain);

            var toast = new ToastNotification
                {
                    Type = ToastNotificationType.Info,
                    Text = text.ToString(),
                    Title = Resources.HttpsFilteringStatusChangedCaption,
                    PrimaryAction = new ToastAction
                    {
                        Action = () => App.OpenTab(RouteName.SettingsHttpsFiltering)
                    }
                };

            this.ShowToast(toast);
        }

        /// <summary>
        /// Connection error popup notification.
        /// </summary>
        public void ShowConnectionErrorPopup()
        {
            // RestoreMainWindow is passed as a method group, so clicking brings back the main
            // window.
            var toast = new ToastNotification
                {
                    Type = ToastNotificationType.Error,
                    Text = Resources.PopupConnectionErrorDescription,
                    Title = Resources.PopupConnectionErrorTitle,
                    PrimaryAction = new ToastAction
                        {
                            Action = App.RestoreMainWindow,
                            Text = Resources.TaskbarMenuOpenSollenix
                        }
                };

            this.ShowToast(toast);
        }

        public void ShowProxyPortBusyPopup(ServiceWrongProxyPortMessage msg)
        {
            // The port from the message appears in both the title and the description.
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = string.Format(Resources.PopupProxyPortBusyDescription, msg.Port),
                Title = string.Format(Resources.PopupProxyPortBusyTitle, msg.Port),
                PrimaryAction = new ToastAction
                {
                    Action = App.RestoreMainWindow,
                    Text = Resources.TaskbarMenuOpenSollenix
                }
            };

            this.ShowToast(toast);
        }

        public void ShowDnsProxyInitializationFailedPopup()
        {
            // Clicking opens the DNS protection tab.
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = Resources.PopupDnsProxyInitializationFailedDescription,
                Title = Resources.PopupDnsProxyInitializationFailedTitle,
                PrimaryAction = new ToastAction
                {
                    Action = () => App.OpenTab(RouteName.ProtectionDnsProtection),
                    Text = Resources.PopupDnsProxyInitializationActionText
                }
            };

            this.ShowToast(toast);
        }

        public void ShowSettingsCanBreakApplicationsCompatibilityPopup()
        {
            // Error toast with no button text. Its action uses the OpenAdvancedSettings helper
            // below.
            var toast = new ToastNotification
                            {
                                Type = ToastNotificationType.Error,
                                Text = Resources.IncompatibleWithVpnSetting,
                                Title = Resources.AdvancedSettingsFilterLocalhostName,
                                PrimaryAction = new ToastAction
                                                    {
                                                        Action = OpenAdvancedSettings,
                                                    }
                            };

            this.ShowToast(toast);
        }

        /// <summary>
        /// Named helper for the advanced settings tab, used as a method group in the compatibility
        /// popup.
        /// </summary>
        private void OpenAdvancedSettings()
        {
            App.OpenTab(RouteName.SettingsAdvanced);
        }

        /// <summary>
        /// Shows socks proxy error popup.
        /// </summary>
        public void ShowSocks5ProxyExceptionPopup()
        {
            // Warning whose untitled action opens the network settings tab.
            var toast = new ToastNotification
                            {
                                Type = ToastNotificationType.Warn,
                                Title = Resources.SocksProxyErrorNotificationTitle,
                                Text = Resources.SocksProxyErrorNotificationDescription,
                                PrimaryAction = new ToastAction
                                                    {
                                                        Action = () => App.OpenTab(RouteName.SettingsNetwork)
                                                    }
                            };

            this.ShowToast(toast);
        }

        /// <summary>
        /// Wifi exclusions disable filtering popup notification.
        /// </summary>
        /// <param name="message">Wifi exclusions update result service message.</param>
        public void ShowDnsFilteringStateChangedByWifiExclusionsPopup(
            ServiceDnsFilteringStateChangedByWifiExclusionsMessage message)
        {
            // The same flag selects both the text and the title, so the two always describe the
            // same state, disabled or enabled.
            var text = message.DnsWasDisabledByWifiExclusions
                           ? Resources.DnsFilteringDisabledByWifiExclusionText
                           : Resources.DnsFilteringEnabledByWifiExclusionText;
            var title = message.DnsWasDisabledByWifiExclusions
                            ? Resources.DnsFilteringDisabledByWifiExclusionTitle
                            : Resources.DnsFilteringEnabledByWifiExclusionTitle;

            var toast = new ToastNotification
                            {
                                Type = ToastNotificationType.Info,
                                Text = text,
                                Title = title
                            };

            this.ShowToast(toast);
        }

        /// <summary>
        /// Shows the filtered app enabled popup notification.
        /// </summary>
        /// <param name="message">
        /// The installation filter service message.
        /// </param>
        public void ShowFilteredAppEnabledPopup(ServiceFilteredApplicationEnabledMessage message)
        {
            // An empty or null application name falls back to the localized browser text before
            // formatting.
            var appName = string.IsNullOrEmpty(message.FilteredApplicationName) ? Resources.BrowserText : message.FilteredApplicationName;
            var description = string.Format(Resources.FilteredApplicationSuccessfullyEnabledDescription, appName);

            var toast = new ToastNotification
                            {
                                Type = ToastNotificationType.Info,
                                Title = Resources.FilteredApplicationSuccessfullyEnabledTitle,
                                Text = description,
                                PrimaryAction = new ToastAction
                                                    {
                                                        Action = () =>
                                                            App.OpenTab(RouteName.SettingsHttpsFiltering)
                                                    }
                            };

            this.ShowToast(toast);
        }

        /// <summary>
        /// Shows notification about enabling dns module and select default dns server 
        /// </summary>
        [TempWorkaround("Task: https://issues.example/browse/AG-19806." +
                                   "Show popup once, after updating to workaround version (SOLLENIX_ENABLE_DNS_MODULE_AND_SELECT_DEFAULT_DNS_SERVER_APP_VERSION), " +
                                   "don't need after that")]
        public void ShowEnableDnsModuleAndDefaultDnsServerPopup(
            ServiceEnableDnsModuleAndSelectDefaultServerMessage serviceEnableDnsModuleMessage)
        {
            // The server name and server type from the message are the two format arguments of the
            // text. Clicking opens the DNS server tab.
            var toast = new ToastNotification
                            {
                                Type = ToastNotificationType.Info,
                                Text = string.Format(
                                    Resources.DnsModuleEnableTitle,
                                    serviceEnableDnsModuleMessage.ServerName,
                                    serviceEnableDnsModuleMessage.ServerType),
                                Title = Resources.DnsModuleEnableTitle,
                                PrimaryAction = new ToastAction
                                                    {
                                                        Action = () => App.OpenTab(RouteName.ProtectionDnsServer),
                                                        Text = Resources.DnsModuleEnableTitle
                                                    }
                            };

            ShowToast(toast);
        }

        public new void Dispose()
        {
            // Detaches the reload handler first, so a late reload cannot flush the queue into a
            // disposed base.
            this.m_WindowsAdvancedSettingsStorage.Reloaded -= this.OnWindowsAdvancedSettingsStorageReloaded;

            // Then lets the base release its own resources.
            base.Dispose();
        }

        /// <summary>
        /// Every popup in this class goes through here. Unqualified ShowToast calls above resolve
        /// to this method, and the base implementation is reached only through the explicit base
        /// call.
        /// </summary>
        private void ShowToast(ToastNotification toastNotification)
        {
            // A null value means the advanced settings have not been loaded yet. The toast is
            // kept, not dropped, and shown after the next Reloaded event.
            if (this.m_WindowsAdvancedSettingsStorage.GetValue() == null)
            {
                Logger.Verbose("InitializeComponent: Ignore new toast {0}. Store toast notification and show it after the storage will be reloaded", toastNotification.Title);
                this.m_PendingNotifications.Enqueue(toastNotification);
                return;
            }

            // Settings are present, so the toast goes straight to the base implementation.
            base.ShowToast(toastNotification);
        }

        /// <summary>
        /// The reloaded settings argument is not used. The event only triggers the flush of the
        /// queued toasts.
        /// </summary>
        private void OnWindowsAdvancedSettingsStorageReloaded(object sender, WindowsAdvancedSettings e)
        {
            // Logs how many toasts were waiting before the flush.
            Logger.Info("WindowsAdvancedSettingsStorage reloaded. Pending notifications count = {0}", this.m_PendingNotifications.Count);
            this.ProcessQueuedNotifications();
        }

        /// <summary>
        /// Drains the queue in FIFO order, so delayed toasts appear in the order they were
        /// requested.
        /// </summary>
        private void ProcessQueuedNotifications()
        {
            // TryDequeue returns false once the queue is empty, which ends the loop. An empty
            // queue makes this a no-op.
            while (this.m_PendingNotifications.TryDequeue(out ToastNotification notification))
            {
                Logger.Verbose("InitializeComponent: Reloaded. Show delayed popup toast with title {0}", notification.Title);
                // Calls the base directly, skipping the null-settings check in ShowToast, so a
                // flushed toast is never queued again.
                base.ShowToast(notification);
            }
        }
    }
}
