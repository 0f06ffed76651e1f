/*
 * Turns service, update, license and connectivity events into tray notifications for the user.
 * Most methods follow one pattern: they build a ToastNotification from localized Resources strings
 * and event data, attach click callbacks that open a browser page, an inner dialog, a settings tab
 * or the main window, and pass it to ShowToast. ShowPushNotification is the exception: it renders
 * server-supplied HTML in its own NotificationWindow. The callbacks capture the event message and
 * the shared services (ClientSettingsService, LicenseService and others), so they read those
 * objects when clicked rather than when the toast is built. AreNotificationsEnabled supplies the
 * base class with the popup on/off switch from the advanced settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Data;
using System.Windows.Threading;
using SolleNix.Utils.Common;
using SolleNix.Utils.Files;
using SolleNix.Utils.Lang;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Network;
using SolleNix.Utils.UI.Tray;
using SolleNix.Utils.UI.Tray.Toast;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Windows;
using Sollenix.Commons.Application;
using Sollenix.Global.Localization;
using Sollenix.Global.Model.Application;
using Sollenix.Global.Model.License;
using Sollenix.Global.Settings;
using Sollenix.Helpers;
using Sollenix.Ipc.Events;
using Sollenix.UI.Command;
using Sollenix.UI.Converters;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.View.NotificationWindow;
using Sollenix.ViewModel.Dialogs;

namespace Sollenix
{
    public partial class TrayPopupManager : TrayPopupManagerBase
    {
        #region Methods

        #region Overriden

        /// <summary>
        /// Shows a push notification as an HTML page inside a NotificationWindow sized to the
        /// notification's Width and Height, rather than as a toast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowPushNotification(PushNotificationUI pushNotificationToShow)
        {
            // Without the Windows shell nothing is created; only a warning carrying the
            // notification title is logged.
            if (!WindowsTools.IsWindowsShellLoaded())
            {
                Logger.Warn("Can't show a push notification \"{0}\" without windows shell.",
                    pushNotificationToShow.Title);
                return;
            }

            // The window is constructed and sized on the calling thread, before any work is queued
            // to the UI thread.
            var notificationWindow = new NotificationWindow();
            notificationWindow.WBrowser.Width = pushNotificationToShow.Width;
            notificationWindow.WBrowser.Height = pushNotificationToShow.Height;

            // Loading the HTML and setting the title come before Show, so the content is already
            // loading when the window appears. The work is queued at Normal priority, and the two
            // boolean flags are passed as they stand.
            WpfUtils.RunOnUiThread(() =>
            {
                notificationWindow.WBrowser.NavigateToString(pushNotificationToShow.DocumentHtml);
                notificationWindow.NotificationTitle.Text = pushNotificationToShow.Title;
                notificationWindow.Show();
            }, false, false, DispatcherPriority.Normal);
        }

        #endregion

        #region Service events

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowBlockRequestPopup(ServiceUnsafeRequestBlockedMessage serviceUnsafeRequestBlockedMessage)
        {
            var message = string.Concat(
                Resources.UnsafePopupDescription,
                "\n",
                Resources.UnsafePopupSiteUrl,
                " ",
                serviceUnsafeRequestBlockedMessage.RequestUrl);

            // The sound setting is read once, here, so changing it later does not affect a toast
            // that has already been built.
            var isSoundNotificationsEnabled = ClientSettingsService.ProtectionSettingsUI.IsSoundNotificationsEnabled;

            // A SoundPlayer for the alarm resource is attached only when sound notifications are
            // on; otherwise Audio stays null.
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Warning,
                Text = message,
                Title = Resources.UnsafePopupThreatBlocked,
                PrimaryAction = new ToastAction
                {
                    Action = () =>
                    {
                        // Only the host of the blocked URL goes into the report link, appended as
                        // the domain parameter, e.g. "&domain=bad.example".
                        var host = UrlUtils.GetHost(serviceUnsafeRequestBlockedMessage.RequestUrl);
                        App.OpenBrowser(ForwardLinks.WebsiteReportLinkFromPopup + "&domain=" + host, null);
                    },
                    Text = null
                },
                Audio = isSoundNotificationsEnabled
                    ? new SoundPlayer(Properties.Resources.Alarm)
                    : null
            };

            ShowToast(toast);
        }

        /// <summary>
        /// Only an explicit false disables popups. A missing setting, or a Value that is not a
        /// boxed bool, counts as enabled.
        /// </summary>
        protected override bool AreNotificationsEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                var setting = ClientSettingsService.AdvancedSettingsUI
                    .FirstOrDefault(settingUI => settingUI.Key == "AdvancedSettingsEnablePopupNotifications");

                // The `as bool?` cast gives null both when no setting has the key and when its
                // value is some other type, such as a string.
                var settingValue = setting?.Value as bool?;

                if (settingValue == false)
                {
                    Logger.Verbose("Sollenix popup notifications were disabled");
                }

                // Example: Value false logs the verbose line and returns false; Value null or
                // "false" as a string returns true.
                return settingValue ?? true;
            }
        }

        /// <summary>
        /// Reports the result of a program update check, with a button that opens the About tab.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowUpdatedProgramPopup()
        {
            // A null CurrentUpdateInfo and an info object with a null Version are both treated as
            // "no update available".
            var hasUpdateInfo = ClientUpdateService.CurrentUpdateInfo?.Version != null;

            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = hasUpdateInfo
                    ? Resources.AboutDialogUpdateAvailable
                    : Resources.AboutDialogLastVersionUsed,
                Title = Resources.UpdateBaloonCheckTitle,
                PrimaryAction = new ToastAction
                {
                    Action = () => { App.ShowAboutTab(false); },
                    Text = Resources.More
                }
            };

            ShowToast(toast);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowUpdatedFiltersAndExtensionsPopup(List<UpdateResultUI> updateFilters,
             List<UpdateResultUI> updateUserscripts)
        {
            // Counts only the entries whose Updated flag is true, across both lists; a null list
            // adds 0. Example: filters with 2 of 3 updated and null userscripts gives 2.
            var totalUpdatesCount
                = (updateFilters?.Count(x => x.Updated) ?? 0)
                  + (updateUserscripts?.Count(x => x.Updated) ?? 0);

            // A nonzero count is placed into the success format string; zero selects the "nothing
            // found" message instead.
            var message = totalUpdatesCount > 0
                ? string.Format(Resources.TrayUpdateSuccessBallonMessageFormat, totalUpdatesCount)
                : Resources.TrayUpdateNotFoundBallonMessageFormat;

            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = message,
                Title = Resources.UpdateBaloonCheckTitle,
                PrimaryAction = new ToastAction
                {
                    Action = () =>
                    {
                        // The lambda captures the list references, so the dialog built on click
                        // sees the lists as they are at that moment. Its callback shows a null
                        // inner dialog.
                        var updatedItems = updateFilters;
                        var extendedUpdateDialogViewModel =
                            new ExtendedUpdateDialogViewModel(updatedItems, updateUserscripts,
                                () => App.ShowInnerDialogView(null, true));
                        App.ShowInnerDialogView(extendedUpdateDialogViewModel, true);
                    },
                    Text = Resources.More
                }
            };

            ShowToast(toast);
        }

        /// <summary>
        /// Tells the user that filtering was skipped for a domain with an EV certificate. The
        /// button opens the exclusion editor with that domain already added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowEvCertificateIgnoredPopup(ServiceEvCertificateIgnoredMessage serviceEvCertificateIgnoredMessage)
        {
            var host = serviceEvCertificateIgnoredMessage.Domain;

            // Open exclusion editor in case "filter anyway button" was pressed
            var openExclusionEditor = new Action(() =>
            {
                // A fresh view model is built on every click from ClientSettingsService.
                var exclusionViewModel =
                    new EvFilterAnywayExclusionViewModel(null, null, ClientSettingsService);

                // The new exclusion holds the host from the message and a false flag.
                var exclusion = new HttpsExclusionUI(host, false);

                (exclusionViewModel.Exclusions as ListCollectionView)?.AddNewItem(exclusion);
                // If Exclusions is not a ListCollectionView, both `as` casts give null: no item is
                // added and the helper receives null.
                ListCollectionViewHelper.FinalizeCollectionView(exclusionViewModel.Exclusions as ListCollectionView);

                // The dialog is shown only after the item has been added, so it opens with the
                // domain already in the list.
                App.ShowInnerDialogView(exclusionViewModel, true);
            });

            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = string.Format(Resources.EvCertificateIgnoredPopupDescription, host),
                Title = Resources.EvCertificateIgnoredPopupTitle,
                PrimaryAction = new ToastAction
                {
                    Text = Resources.EvFilterAnywayPopupButtonTitle,
                    Action = openExclusionEditor
                }
            };

            ShowToast(toast);
        }

        /// <summary>
        /// Reports an unknown certificate seen in the app named by the message. The button
        /// reinstalls the SSL certificate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowUnknownCertificateDetectedPopup(ServiceUnknownCertificateDetectedMessage serviceUnknownCertificateDetectedMessage)
        {
            // The App value from the message fills the first placeholder of the description
            // template.
            var message = string.Format(Resources.UnknowCertificateDetectedPopupDescription, serviceUnknownCertificateDetectedMessage.App);

            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Title = Resources.UnknowCertificateDetectedPopupTitle,
                Text = message,
                PrimaryAction = new ToastAction()
                {
                    Action = () =>
                    {
                        // A new network settings view model is created on each click, and its
                        // reinstall command runs on the UI thread. Here the first flag is true,
                        // unlike the false used by ShowPushNotification.
                        var networkSettingsViewModel =
                            new NetworkSettingsViewModel(ClientSettingsService, ClientNetworkService, ApplicationStateService);
                        WpfUtils.RunOnUiThread(
                            () => networkSettingsViewModel.ReinstallSslCertificateCommand.Execute(null),
                            true, false, DispatcherPriority.Normal);
                    },
                    Text = Resources.UnknowCertificateDetectedPopupButtonTitle,
                }
            };

            ShowToast(toast);
        }

        /// <summary>
        /// Confirms a successful update, showing the current version. The button opens the release
        /// notes URL from the message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowUpdateSuccessPopup(ServiceUpdateSuccessMessage updateSuccessMessage)
        {
            var message = string.Format(Resources.UpdateSuccessBallonMessageFormat, ApplicationUtils.ShownVersion);
            // When the WFP driver is not enabled, the driver-switch description is appended on a
            // new line: "<updated to version>" + NewLine + "<driver description>".
            if (!updateSuccessMessage.IsWfpDriverEnabled)
            {
                message += Environment.NewLine + Resources.NetworkSettingsSwitchDriverConfirmationDescription;
            }

            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = message,
                Title = Resources.UpdateBaloonSuccessTitle,
                PrimaryAction = new ToastAction()
                {
                    Action = () => new OpenBrowserCommand().Execute(updateSuccessMessage.ReleaseNotesUrl),
                    Text = Resources.AboutDialogWhatsNewButton
                }
            };

            ShowToast(toast);
        }

        /// <summary>
        /// Error toast carrying the failed update version. It has no action.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowUpdateFailedPopup(ServiceUpdateFailedMessage updateFailedMessage)
        {
            var message = string.Format(Resources.UpdateFailedBalloonMessageFormat,
                updateFailedMessage.UpdateVersion);
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = message,
                Title = Resources.UpdateFailedBaloonTitle
            };

            ShowToast(toast);
        }

        /// <summary>
        /// Error toast for a filtering start failure. It reuses the connection error title and has
        /// no action.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowDriverFailedPopup()
        {
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = Resources.StartFilteringFailedMessage,
                Title = Resources.PopupConnectionErrorTitle
            };

            ShowToast(toast);
        }

        /// <summary>
        /// Announces a started trial with the number of days left. It shows nothing unless
        /// protection is enabled and the rounded day count is positive.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowTrialStartedPopup()
        {
            Logger.Info("ShowTrialStartedPopup: Start");

            // Locale, protection state and time remaining are all read before the checks below.
            var currentLocale = Localization.ApplicationLanguage;
            var isProtectionEnabled = ApplicationStateService.State == ProtectionState.Enabled;
            // Expiration minus now; the span is negative when the license has already expired.
            var licenseExpiringTimeSpan =
                LicenseService.LicenseInfo.ExpirationDate.Subtract(DateTime.Now);

            if (!isProtectionEnabled)
            {
                Logger.Warn("Cannot show ShowTrialStartedPopup, protection isn't enabled");
                return;
            }

            // Convert.ToInt32(double) rounds to the nearest integer, with halves going to the even
            // number. Examples: 2.6 days gives 3, 2.5 gives 2, 0.4 gives 0.
            var totalDays = Convert.ToInt32(licenseExpiringTimeSpan.TotalDays);

            // Less than half a day left rounds to 0 or below, so the toast is skipped and a
            // warning is logged.
            if (totalDays <= 0)
            {
                Logger.Warn("Cannot show ShowTrialStartedPopup, protection isn't enabled");
                return;
            }

            // The three template resources and the current language go to DeclensionUtils. The
            // template it returns is then formatted with totalDays as its argument.
            var detailsHint = string.Format(DeclensionUtils.ChooseDeclensionForNumber(totalDays, currentLocale,
                Resources.ExperimentTrialStartedPopupTextSingular,
                Resources.ExperimentTrialStartedPopupTextDual,
                Resources.ExperimentTrialStartedPopupTextPlural), totalDays);

            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = detailsHint,
                Title = Resources.ExperimentTrialStartedPopupHeader
            };

            ShowToast(toast);

            Logger.Info("ShowTrialStartedPopup: End");
        }

        /// <summary>
        /// Warns that a trial or license will expire soon. Its buttons are purchase or extend, plus
        /// activate, which opens the About tab.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowLicenseExpiringPopup(ClientLicenseExpiringMessage message)
        {
            // The converter is called with now as the value and ExpirationDate as the parameter;
            // its result fills the text template.
            var converter = new TimeSpanConverter();
            var text = string.Format(Resources.TrialExpiringPopupText,
                converter.Convert(DateTime.Now, null, message.LicenseInfo.ExpirationDate, null));

            // Here a trial is recognised by Status, while ShowLicenseExpiredMessage recognises one
            // by an empty key.
            var isTrial = message.LicenseInfo.Status == LicenseStatus.Trial;
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = text,
                Title = string.Format(Resources.TrialExpiringPopupTitle,
                        isTrial ? Resources.Trial : Resources.License),
                PrimaryAction = new ToastAction
                {
                    Action = () =>
                    {
                        var browserCommand = new OpenBrowserCommand();

                        // A trial goes to the purchase link. Otherwise the prolongation link gets
                        // "&key=" and the application key appended.
                        var url = isTrial
                            ? ForwardLinks.PurchaseExpiringTrialPopupLink
                            : ForwardLinks.ProlongateExpiringPopupLink + "&key=" + message.LicenseInfo.ApplicationKey;

                        browserCommand.Execute(url);
                    },
                    Text = isTrial ? Resources.Purchase : Resources.Extend
                },
                SecondaryAction = new ToastAction()
                {
                    Text = Resources.Activate,
                    Action = () => App.ShowAboutTab(false)
                }
            };

            ShowToast(toast);
        }

        /// <summary>
        /// Error toast for failed advanced settings saving. Its action has no Text and opens the
        /// advanced settings edit dialog.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowAdvancedSettingsSaveErrorPopup()
        {
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = Resources.AdvancedSettingsSaveErrorText,
                Title = Resources.AdvancedSettingsSaveErrorTitle,
                PrimaryAction = new ToastAction
                {
                    Action = () => App.ShowInnerDialogView(
                        new AdvancedSettingsEditDialogViewModel(null, null, ClientSettingsService), true),
                }
            };

            ShowToast(toast);
        }

        /// <summary>
        /// Reports a failed settings upgrade, naming the backup folder, with a button that opens
        /// it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowSettingsUpgradeFailedPopup()
        {
            // The path shown in the text is read now; the button reads Locations.BackupDirectory
            // again when clicked.
            var folderPath = Locations.BackupDirectory;
            var text = string.Format(Resources.SettingsUpgradeFailedPopupText, folderPath);

            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = text,
                Title = Resources.SettingsUpgradeFailedPopupTitle,
                PrimaryAction = new ToastAction
                {
                    Action = () => DirectoryUtils.OpenDirectory(Locations.BackupDirectory),
                    Text = Resources.OpenFolder
                }
            };

            ShowToast(toast);
        }

        /// <summary>
        /// Warning shown when the trial or license has expired, with a purchase or renew button.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowLicenseExpiredMessage(ClientLicenseExpiredMessage message)
        {
            var title = Resources.SolleNixDoesNotWork;
            // A null or empty application key marks a trial; any key marks a paid license.
            var isTrial = string.IsNullOrEmpty(message.LicenseInfo.ApplicationKey);

            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Warning,
                Text = isTrial ? Resources.TrialExpired : Resources.LicenseExpired,
                Title = title,
                PrimaryAction = new ToastAction()
                {
                    Action = () =>
                    {
                        // A trial opens the purchase link. A license opens the prolongation link
                        // with "&key=<ApplicationKey>" appended.
                        var uri = isTrial
                            ? ForwardLinks.PurchaseExpiredTrialPopupLink
                            : ForwardLinks.ProlongateExpiredPopupLink +
                              "&key=" + message.LicenseInfo.ApplicationKey;

                        var browserCommand = new OpenBrowserCommand();
                        browserCommand.Execute(uri);
                    },
                    Text = isTrial
                        ? Resources.Purchase
                        : Resources.Renew
                }
            };

            ShowToast(toast);
        }

        /// <summary>
        /// Reports language filters that were enabled automatically. Buttons open the ad blocker
        /// settings or turn off auto-detection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowLanguageSpecificFilterAutoActivatedPopup(ServiceLanguageSpecificFilterEnabledMessage activatedFilter)
        {
            string text;
            string displayLineNames;

            // Exactly one filter uses the singular template with the plain name. Any other count,
            // including zero, goes to the plural template.
            if (activatedFilter.DetectedFilterSubscriptions.Count == 1)
            {
                displayLineNames = LocalizationHelper.GetFilterNameByFilterId(activatedFilter.DetectedFilterSubscriptions[0].FilterId);
                text = string.Format(Resources.FilterAutomaticalyActivatedPopupContent, displayLineNames);
            }
            else
            {
                displayLineNames = string.Empty;
                // Names are quoted and joined with ", ". Example: filters A and B give "\"A\",
                // \"B\"". An empty list leaves the string empty.
                foreach (var filter in activatedFilter.DetectedFilterSubscriptions)
                {
                    // Every appended item contains quotes, so the separator goes before each name
                    // except the first, even a name that is empty.
                    if (!string.IsNullOrEmpty(displayLineNames))
                    {
                        displayLineNames += ", ";
                    }

                    displayLineNames +=
                        string.Concat(
                            "\"",
                            LocalizationHelper.GetFilterNameByFilterId(filter.FilterId),
                            "\"");
                }

                text = string.Format(Resources.FiltersAutomaticalyActivatedPopupContent, displayLineNames);
            }

            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = text,
                Title = Resources.FilterAutomaticalyActivatedPopupTitle,
                PrimaryAction = new ToastAction
                {
                    Action = () => App.ShowSettingsTab("SettingsAdBlocker"),
                    Text = Resources.More
                },
                SecondaryAction = new ToastAction()
                {
                    Action = () =>
                    {
                        // The secondary button turns off automatic language filter detection
                        // through the protection settings object.
                        ClientSettingsService.ProtectionSettingsUI.IsLanguagesFiltersAutoDetectionEnabled = false;
                    },
                    Text = Resources.DisableAutoActivationPopupButton
                }
            };

            ShowToast(toast);
        }

        /// <summary>
        /// Describes a user filter rule changed through the browser API. The button opens the rules
        /// editor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowBrowserApiFilterRuleChangedPopup(ServiceBrowserApiFilterRuleChangedMessage serviceMessage)
        {
            // The old rule text is preferred. A null OldRuleText marks the change as an addition,
            // whose text is taken from NewRuleText.
            var ruleText = serviceMessage.OldRuleText ?? serviceMessage.NewRuleText;
            var isRuleAdded = serviceMessage.OldRuleText == null;

            var report = new StringBuilder();

            // Only one branch is used, in priority order: a URL whose rules were removed, then a
            // domain whose status changed, then the rule itself.
            if (!string.IsNullOrEmpty(serviceMessage.UrlForRemovingRules))
            {
                report.AppendFormat(Resources.BrowserApiUserFilterCleaned, serviceMessage.UrlForRemovingRules);
            }
            else if (!string.IsNullOrEmpty(serviceMessage.FilteringStatusChangedDomain))
            {
                // An added rule for a domain produces the "protection disabled" text; a removed
                // one produces "protection enabled".
                report.AppendFormat(isRuleAdded
                    ? Resources.BrowserApiUserFilterProtectionDisabled
                    : Resources.BrowserApiUserFilterProtectionEnabled, serviceMessage.FilteringStatusChangedDomain);
            }
            else
            {
                // The added or removed header goes on its own line; the rule text follows, passed
                // with a limit of 60 and an ellipsis suffix.
                report.AppendLine(isRuleAdded
                    ? Resources.BrowserApiUserFilterChangedMessageRuleAdded
                    : Resources.BrowserApiUserFilterChangedMessageRuleRemoved);
                report.Append(StringUtils.CutToMaximumLength(ruleText, 60, "…"));
            }

            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = report.ToString(),
                Title = Resources.BrowserApiUserFilterChangedCaption,
                PrimaryAction = new ToastAction
                {
                    Action = () => App.ShowRulesEditor(0, false),
                    Text = Resources.BrowserApiUserFilterChangedOpenUserFilterButtonText
                }
            };

            ShowToast(toast);
        }

        /// <summary>
        /// Warning that the browser API is not authorized. It has no action and uses no fields of
        /// the message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowBrowserApiNotAuthorizedPopup(ServiceBrowserApiNotAuthorizedMessage serviceMessage)
        {
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Warning,
                Text = Resources.BrowserApiParentalControlNotAuthorizedText,
                Title = Resources.BrowserApiAccessServiceNotAuthorizedHeaderText
            };

            ShowToast(toast);
        }

        /// <summary>
        /// Reports whether HTTPS filtering was turned on or off for a domain. The domain fills the
        /// chosen template.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowHttpsFilteringStatusChangedPopup(ServiceHttpsFilteringStatusChangedMessage serviceMessage)
        {
            var report = new StringBuilder();
            report.AppendFormat(serviceMessage.IsEnabled
                ? Resources.HttpsFilteringStatusEnabled
                : Resources.HttpsFilteringStatusDisabled, serviceMessage.Domain);

            // The action has no Text and opens the HTTPS exclusion dialog, built from
            // ClientSettingsService.
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = report.ToString(),
                Title = Resources.HttpsFilteringStatusChangedCaption,
                PrimaryAction = new ToastAction
                {
                    Action = () => App.ShowInnerDialogView(
                        new HttpsExclusionViewModel(null, null, ClientSettingsService), true)
                }
            };

            ShowToast(toast);
        }

        /// <summary>
        /// Connection error toast. Its button passes App.ShowMainWindow directly as the action
        /// delegate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowConnectionErrorPopup()
        {
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = Resources.PopupConnectionErrorDescription,
                Title = Resources.PopupConnectionErrorTitle,
                PrimaryAction = new ToastAction
                {
                    Action = App.ShowMainWindow,
                    Text = Resources.TaskbarMenuOpenSollenix
                },
            };

            ShowToast(toast);
        }

        /// <summary>
        /// The busy port number fills both the title and the description templates.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowProxyPortBusyPopup(ServiceWrongProxyPortMessage msg)
        {
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = string.Format(Resources.PopupProxyPortBusyDescription, msg.Port),
                Title = string.Format(Resources.PopupProxyPortBusyTitle, msg.Port),
                PrimaryAction = new ToastAction
                {
                    Action = App.ShowMainWindow,
                    Text = Resources.TaskbarMenuOpenSollenix
                },
            };

            ShowToast(toast);
        }

        /// <summary>
        /// DNS proxy start failure. The button opens the settings tab identified by "SettingsDns".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowDnsProxyInitializationFailedPopup()
        {
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = Resources.PopupDnsProxyInitializationFailedDescription,
                Title = Resources.PopupDnsProxyInitializationFailedTitle,
                PrimaryAction = new ToastAction
                {
                    Action = () => { App.ShowSettingsTab("SettingsDns"); },
                    Text = Resources.PopupDnsProxyInitializationActionText
                },
            };

            ShowToast(toast);
        }

        #endregion

        #region Monitored

        /// <summary>
        /// Informs that the internet is unavailable. It uses the Success type and has no action.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowInternetIsNotAvailablePopup()
        {
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = Resources.InternetIsNotAvailableDescription,
                Title = Resources.InternetIsNotAvailableTitle
            };

            ShowToast(toast);
        }

        #endregion

        #endregion
    }
}
