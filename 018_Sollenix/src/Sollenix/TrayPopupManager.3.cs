/*
 * Builds the tray notifications the client shows for service, update, license and filtering
 * events. Every method except the push-notification one fills a ToastNotification with a type
 * (Default, Warning or Block), a localized title and text, and up to two ToastAction closures,
 * then passes it to the inherited ShowToast. The closures run only when the user clicks, so they
 * read the captured message objects and services at that moment, not when the toast is built. Push
 * notifications take a different path: they render HTML in a NotificationWindow that is shown
 * through the UI thread. AreNotificationsEnabled overrides the base property and reads the
 * advanced settings on each access.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Sollenix.Commons.Application;
using Sollenix.Global;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Model.Application;
using Sollenix.Global.Model.License;
using Sollenix.Global.Settings;
using Sollenix.Helpers;
using Sollenix.Ipc.Events;
using Sollenix.Properties;
using Sollenix.ToolTip.WpfToolTipIntegration;
using Sollenix.UI;
using Sollenix.UI.Command;
using Sollenix.UI.Converters;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.View.NotificationWindow;
using Sollenix.ViewModel.Dialogs;
using SolleNix.Updater;
using SolleNix.Utils.Common;
using SolleNix.Utils.Files;
using SolleNix.Utils.Lang;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Network;
using SolleNix.Utils.UI.Tray;
using SolleNix.Utils.UI.Tray.Toast;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Windows;
using Localization = Sollenix.Global.Localization.Localization;

#endregion

namespace Sollenix
{
    /// <summary>
    /// This class prepares and shows tray popup notifications
    /// </summary>
    public class TrayPopupManager : TrayPopupManagerBase
    {
        /// <summary>
        /// Shows push notification
        /// </summary>
        /// <param name="pushNotificationToShow">Push notification</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowPushNotification(PushNotificationUI pushNotificationToShow)
        {
            // Without a loaded Windows shell the method logs a warning with the notification title
            // and returns, so no window is created.
            if (!WindowsTools.IsWindowsShellLoaded())
            {
                Logger.Warn("Can't show a push notification \"{0}\" without windows shell.", pushNotificationToShow.Title);
                return;
            }

            // The window is created and its browser is sized on the calling thread. Navigation,
            // the title and Show are deferred to the RunOnUiThread callback below.
            var notificationWindow = new NotificationWindow();

            notificationWindow.WBrowser.Width = pushNotificationToShow.Width;
            notificationWindow.WBrowser.Height = pushNotificationToShow.Height;

            WpfUtils.RunOnUiThread(() =>
            {
                // The notification body is raw HTML loaded with NavigateToString, not a URL, so
                // the browser has no address to navigate from.
                notificationWindow.WBrowser.NavigateToString(pushNotificationToShow.DocumentHtml);

                notificationWindow.NotificationTitle.Text = pushNotificationToShow.Title;

                notificationWindow.Show();
            }, false, false, DispatcherPriority.Normal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowBlockRequestPopup(ServiceUnsafeRequestBlockedMessage serviceUnsafeRequestBlockedMessage)
        {
            var body = UI.Properties.Resources.UnsafePopupDescription
                       + "\n" + UI.Properties.Resources.UnsafePopupSiteUrl + " " + serviceUnsafeRequestBlockedMessage.RequestUrl;

            // The sound setting is read once, while the toast is built. Changing it afterwards
            // does not change the Audio of this toast.
            var soundNotificationIsONow = ClientSettingsService.ProtectionSettingsUI.IsSoundNotificationsEnabled;

            var toast = new ToastNotification()
            {
                Type = ToastNotificationType.Block,
                Text = body,
                Title = UI.Properties.Resources.UnsafePopupThreatBlocked,
                PrimaryAction = new ToastAction()
                {
                    Action = () =>
                    {
                        // Only the host part of the blocked URL is used, and it is extracted when
                        // the user clicks, not when the toast is built.
                        var url = UrlUtils.GetHost(serviceUnsafeRequestBlockedMessage.RequestUrl);

                        // The host is appended to the report link as an extra "&domain=" query
                        // parameter.
                        App.OpenBrowser(Sollenix.Global.Settings.ForwardLinks.WebsiteReportLinkFromPopup + "&domain=" + url, null);
                    },
                    Text = null
                },
                Audio = soundNotificationIsONow ? new SoundPlayer(Properties.Resources.Alarm) : null,
            };

            // Block type; when sound notifications are on, the toast carries a SoundPlayer built
            // from the Alarm resource, otherwise Audio is null.
            ShowToast(toast);
        }

        /// <summary>
        /// Overrides the base property. It reads the "AdvancedSettingsEnablePopupNotifications"
        /// entry from the advanced settings on every access and disables notifications only when
        /// that entry holds an explicit false.
        /// </summary>
        protected override bool AreNotificationsEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                const bool disabledState = false;

                bool result;

                // FirstOrDefault returns the first entry with the key, or null when the list has
                // none.
                var advSetting = ClientSettingsService.AdvancedSettingsUI.FirstOrDefault(x => x.Key == "AdvancedSettingsEnablePopupNotifications");
                // The comparison is done on a nullable bool. A missing entry, a null Value or a
                // non-bool Value all give null, and null == false is false, so each of those cases
                // leaves notifications enabled. Only a boxed false takes this branch.
                if ((advSetting?.Value as bool?) == disabledState)
                {
                    Logger.Verbose("Sollenix popup notifications were disabled");
                    result = false;
                }
                else
                {
                    result = true;
                }

                return result;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowUpdatedProgramPopup()
        {
            // An update counts as available only when CurrentUpdateInfo is non-null and its
            // Version is non-null. Either null gives the "latest version used" text.
            var isUpdateAvailable = ClientUpdateService.CurrentUpdateInfo?.Version != null;

            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Default,
                Text = isUpdateAvailable ? UI.Properties.Resources.AboutDialogUpdateAvailable : UI.Properties.Resources.AboutDialogLastVersionUsed,
                Title = UI.Properties.Resources.UpdateBaloonCheckTitle,
                PrimaryAction = new ToastAction
                {
                    Action = () => App.ShowAboutTab(false),
                    Text = UI.Properties.Resources.More
                }
            };

            // Whatever the text says, the More button opens the About tab.
            ShowToast(toast);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowUpdatedFiltersAndExtensionsPopup(List<UpdateResultUI> updateFilters, List<UpdateResultUI> updateUserscripts)
        {
            // Either list may be null and then counts as 0. Only items with Updated set are
            // counted, and the two counts are summed. Example: 3 updated filters plus 1 updated
            // userscript gives 4.
            var updatedFilters = (updateFilters?.Count(x => x.Updated) ?? 0)
                                 + (updateUserscripts?.Count(x => x.Updated) ?? 0);

            // A positive total is formatted into the success message. A total of 0 uses the
            // not-found message, which receives no argument.
            var text = updatedFilters > 0
                ? string.Format(UI.Properties.Resources.TrayUpdateSuccessBallonMessageFormat, updatedFilters)
                : UI.Properties.Resources.TrayUpdateNotFoundBallonMessageFormat;

            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Default,
                Text = text,
                Title = UI.Properties.Resources.UpdateBaloonCheckTitle,
                PrimaryAction = new ToastAction()
                {
                    Action = () =>
                    {
                        // The closure captures the list references passed in, so the dialog shows
                        // those lists as they are when the user clicks.
                        var allUpdateFilters = updateFilters;
                        var allUpdateUserscripts = updateUserscripts;

                        // The dialog gets a close callback that calls ShowInnerDialogView with a
                        // null view model.
                        App.ShowInnerDialogView(new ExtendedUpdateDialogViewModel(allUpdateFilters, allUpdateUserscripts, () => App.ShowInnerDialogView(null, true), null, null), true);
                    },
                    Text = UI.Properties.Resources.More
                }
            };

            // Default toast with a More button that opens the extended update dialog.
            ShowToast(toast);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowEvCertificateIgnoredPopup(ServiceEvCertificateIgnoredMessage serviceEvCertificateIgnoredMessage)
        {
            // The domain from the message is formatted into the description template.
            var body = string.Format(UI.Properties.Resources.EvCertificateIgnoredPopupDescription, serviceEvCertificateIgnoredMessage.Domain);

            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Default,
                Title = UI.Properties.Resources.EvCertificateIgnoredPopupTitle,
            };

            // Text and PrimaryAction are assigned after the object initializer. The result is the
            // same as setting them inside it, because ShowToast runs only after both are set.
            toast.Text = body;

            toast.PrimaryAction = new ToastAction
            {
                Action = () =>
                {
                    // A fresh exclusions view model is built for each click, so nothing carries
                    // over between clicks.
                    var exclusionsViewModel = new EvFilterAnywayExclusionViewModel(null, null, ClientSettingsService);
                    // The new exclusion holds the domain from the message with the second
                    // constructor argument set to false.
                    var exclusion = new HttpsExclusionUI(serviceEvCertificateIgnoredMessage.Domain, false);

                    ((ListCollectionView)exclusionsViewModel.Exclusions).AddNewItem(exclusion);
                    // ListCollectionView.AddNewItem leaves the view in a pending add. The helper
                    // is called on that same view before the dialog is shown. The casts require
                    // Exclusions to be a ListCollectionView; otherwise they throw
                    // InvalidCastException.
                    Helpers.ListCollectionViewHelper.FinalizeCollectionView(((ListCollectionView)exclusionsViewModel.Exclusions));

                    // The exclusions dialog opens with the new domain entry already in its list.
                    App.ShowInnerDialogView(exclusionsViewModel, true);
                },
                Text = UI.Properties.Resources.EvFilterAnywayPopupButtonTitle
            };

            ShowToast(toast);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowUnknownCertificateDetectedPopup(ServiceUnknownCertificateDetectedMessage serviceUnknownCertificateDetectedMessage)
        {
            // The App value of the message is formatted into the description.
            var body = string.Format(UI.Properties.Resources.UnknowCertificateDetectedPopupDescription, serviceUnknownCertificateDetectedMessage.App);

            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Default,
                Title = UI.Properties.Resources.UnknowCertificateDetectedPopupTitle,
                Text = body
            };

            // The action is built step by step and attached to the toast before ShowToast.
            ToastAction action = new ToastAction();
            action.Action = () =>
            {
                // The certificate view model is built on the thread that runs the click handler,
                // using the settings, certificate and protection services.
                var certificateViewModel = new SslCertificateViewModel(ClientSettingsService, ClientCertificateService, ClientProtectionService);

                // Only the reinstall command itself is run through RunOnUiThread.
                WpfUtils.RunOnUiThread(
                    () =>
                    {
                        // Execute is called with a null parameter.
                        certificateViewModel.ReinstallSslCertificateCommand.Execute(null);
                    },
                    true, false, DispatcherPriority.Normal);
            };

            // Button caption for the reinstall action.
            action.Text = UI.Properties.Resources.UnknowCertificateDetectedPopupButtonTitle;
            toast.PrimaryAction = action;

            ShowToast(toast);
        }

        /// <summary>
        /// Builds the post-update toast; the body depends on whether the WFP driver is enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowUpdateSuccessPopup(ServiceUpdateSuccessMessage updateSuccessMessage)
        {
            // Both branches start with the same version text. They differ only in the appended
            // driver line.
            string body;
            // When the message reports the WFP driver as not enabled, the network-driver
            // description is appended after Environment.NewLine, so the toast shows two lines.
            if (!updateSuccessMessage.IsWfpDriverEnabled)
            {
                body = string.Format(UI.Properties.Resources.UpdateSuccessBallonMessageFormat, ApplicationUtils.ShownVersion) +

                       Environment.NewLine

                       + UI.Properties.Resources.NetworkSettingsSwitchDriverConfirmationDescription;
            }
            else
            {
                // With the WFP driver enabled, only the version line is shown.
                body = string.Format(UI.Properties.Resources.UpdateSuccessBallonMessageFormat, ApplicationUtils.ShownVersion);
            }

            // The version comes from ApplicationUtils.ShownVersion, not from the message.
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Default,
                Text = body,
                Title = UI.Properties.Resources.UpdateBaloonSuccessTitle,
                PrimaryAction = new ToastAction
                {
                    Action = () => new OpenBrowserCommand().Execute(updateSuccessMessage.ReleaseNotesUrl),
                    Text = UI.Properties.Resources.AboutDialogWhatsNewButton
                }
            };

            // The "What's new" button passes the release-notes URL from the message to
            // OpenBrowserCommand.
            ShowToast(toast);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowUpdateFailedPopup(ServiceUpdateFailedMessage updateFailedMessage)
        {
            // The version that failed to install comes from the message.
            var body = string.Format(UI.Properties.Resources.UpdateFailedBalloonMessageFormat, updateFailedMessage.UpdateVersion);

            // Warning toast with no action, so clicking it runs nothing extra.
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Warning,
                Text = body,
                Title = UI.Properties.Resources.UpdateFailedBaloonTitle
            };

            // Shown as is; there is no follow-up action.
            ShowToast(toast);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowDriverFailedPopup()
        {
            // Reuses the connection-error title with the start-filtering failure text and has no
            // action.
            var toast = new ToastNotification()
            {
                Type = ToastNotificationType.Warning,
                Text = UI.Properties.Resources.StartFilteringFailedMessage,
                Title = UI.Properties.Resources.PopupConnectionErrorTitle,
            };

            // Warning toast with no action.
            ShowToast(toast);
        }

        /// <summary>
        /// Shows popup about trial start
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowTrialStartedPopup()
        {
            // Start and end of this method are logged; the end line is written only when a toast
            // was actually passed to ShowToast.
            Logger.Info("ShowTrialStartedPopup: Start");
            var licenseInfo = ClientLicenseService.LicenseInfo;

            // The toast requires protection to be in the Enabled state; the license status itself
            // is not checked here.
            var isTrialLicenseAndProtectionIsRunning = ClientProtectionService.State == ProtectionState.Enabled;

            // The remaining time is measured from the local clock to the license expiration date
            // and can be negative after expiry.
            var remainingTrialPeriod = licenseInfo.ExpirationDate - DateTime.Now;
            // Convert.ToInt32 rounds TotalDays to the nearest integer, with halves going to the
            // even number. For example, 0.4 days gives 0, 2.5 gives 2 and 3.5 gives 4.
            var remainingTrialPeriodInDays = Convert.ToInt32(remainingTrialPeriod.TotalDays);

            // The method returns early when the rounded day count is 0 or less, or when protection
            // is not enabled, so under half a day left skips the popup.
            if (remainingTrialPeriodInDays <= 0 || !isTrialLicenseAndProtectionIsRunning)
            {
                Logger.Warn("Cannot show ShowTrialStartedPopup, protection isn't enabled");
                return;
            }

            // DeclensionUtils picks one of three templates (singular, dual, plural) for the day
            // count in the current application language.
            var body = DeclensionUtils.ChooseDeclensionForNumber(remainingTrialPeriodInDays, Localization.ApplicationLanguage,
                new[]
                {
                    UI.Properties.Resources.ExperimentTrialStartedPopupTextSingular,
                    UI.Properties.Resources.ExperimentTrialStartedPopupTextDual,
                    UI.Properties.Resources.ExperimentTrialStartedPopupTextPlural
                });

            // The chosen template then receives the same day count as its format argument.
            body = string.Format(body, remainingTrialPeriodInDays);

            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Default,
                Text = body,
                Title = UI.Properties.Resources.ExperimentTrialStartedPopupHeader
            };

            // Default toast with no action.
            ShowToast(toast);
            Logger.Info("ShowTrialStartedPopup: End");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowLicenseExpiringPopup(ClientLicenseExpiringMessage message)
        {
            // Trial is decided here by LicenseStatus.Trial. The expired popup below decides it
            // from an empty key instead.
            var isTrial = message.LicenseInfo.Status == LicenseStatus.Trial;

            var title = UI.Properties.Resources.TrialExpiringPopupTitle;

            // The title template receives the localized word for trial or for license.
            title = string.Format(title, isTrial ? UI.Properties.Resources.Trial : UI.Properties.Resources.License);

            var text = UI.Properties.Resources.TrialExpiringPopupText;

            // TimeSpanConverter is called with DateTime.Now as the value and the expiration date
            // as the converter parameter, and its result is formatted into the text.
            text = string.Format(text, new TimeSpanConverter().Convert(DateTime.Now, null, message.LicenseInfo.ExpirationDate, null));

            // A trial gets Purchase with the purchase link. Any other status gets Extend with the
            // prolongation link plus "&key=" and the application key. The secondary Activate
            // button opens the About tab.
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Default,
                Text = text,
                Title = title,
                PrimaryAction = new ToastAction
                {
                    Action = () => new OpenBrowserCommand().Execute(isTrial
                        ? Global.Settings.ForwardLinks.PurchaseExpiringTrialPopupLink
                        : Global.Settings.ForwardLinks.ProlongateExpiringPopupLink + "&key=" + message.LicenseInfo.ApplicationKey),
                    Text = isTrial ? UI.Properties.Resources.Purchase : UI.Properties.Resources.Extend
                },
                SecondaryAction = new ToastAction
                {
                    Action = () => App.ShowAboutTab(false),
                    Text = UI.Properties.Resources.Activate
                }
            };

            ShowToast(toast);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowAdvancedSettingsSaveErrorPopup()
        {
            // Warning toast; its action below has no Text, so no button caption is set.
            var toast = new ToastNotification()
            {
                Type = ToastNotificationType.Warning,
                Text = UI.Properties.Resources.AdvancedSettingsSaveErrorText,
                Title = UI.Properties.Resources.AdvancedSettingsSaveErrorTitle
            };

            // Clicking opens a new advanced-settings edit dialog built on ClientSettingsService.
            toast.PrimaryAction = new ToastAction
            {
                Action = () => App.ShowInnerDialogView(new AdvancedSettingsEditDialogViewModel(null, null, ClientSettingsService), true)
            };

            ShowToast(toast);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowSettingsUpgradeFailedPopup()
        {
            // The backup directory path is formatted into the text, and the action below opens the
            // same path.
            var body = string.Format(UI.Properties.Resources.SettingsUpgradeFailedPopupText, Global.Settings.Locations.BackupDirectory);
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Default,
                Text = body,
                Title = UI.Properties.Resources.SettingsUpgradeFailedPopupTitle
            };

            // Opens the backup folder on click.
            toast.PrimaryAction = new ToastAction
            {
                Action = () => DirectoryUtils.OpenDirectory(Global.Settings.Locations.BackupDirectory),
                Text = UI.Properties.Resources.OpenFolder,
            };

            // Default toast with an Open folder button.
            ShowToast(toast);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowLicenseExpiredMessage(ClientLicenseExpiredMessage message)
        {
            // Block toast whose title says the app does not work.
            var title = UI.Properties.Resources.SolleNixDoesNotWork;
            // Here trial is inferred from a null or empty application key. A trial gets the
            // purchase link, and a keyed license gets the prolongation link with "&key=" and its
            // key.
            var isTrial = string.IsNullOrEmpty(message.LicenseInfo.ApplicationKey);

            // Body text differs between expired trial and expired license.
            var content = isTrial ? UI.Properties.Resources.TrialExpired : UI.Properties.Resources.LicenseExpired;

            var toast = new ToastNotification()
            {
                Type = ToastNotificationType.Block,
                Text = content,
                Title = title,
                PrimaryAction = new ToastAction()
                {
                    Action = () =>
                    {
                        new OpenBrowserCommand().Execute(isTrial
                            ? Global.Settings.ForwardLinks.PurchaseExpiredTrialPopupLink
                            : Global.Settings.ForwardLinks.ProlongateExpiredPopupLink + "&key=" + message.LicenseInfo.ApplicationKey);
                    },
                    Text = isTrial ? UI.Properties.Resources.Purchase : UI.Properties.Resources.Renew
                }
            };

            // The button caption is Purchase for a trial and Renew otherwise.
            ShowToast(toast);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowLanguageSpecificFilterAutoActivatedPopup(ServiceLanguageSpecificFilterEnabledMessage activatedFilter)
        {
            // Same title for one or several auto-activated filters.
            var title = UI.Properties.Resources.FilterAutomaticalyActivatedPopupTitle;

            string body;
            // One detected filter uses the singular template with the bare filter name. Any other
            // count, including zero, takes the list branch.
            if (activatedFilter.DetectedFilterSubscriptions.Count == 1)
            {
                // Filter names come from the filter id through LocalizationHelper, not from the
                // subscription object.
                var automaticallyActivatedFilter =
                    Global.Localization.LocalizationHelper.GetFilterNameByFilterId(activatedFilter.DetectedFilterSubscriptions[0].FilterId);

                // Singular body with the single filter name.
                body = string.Format(UI.Properties.Resources.FilterAutomaticalyActivatedPopupContent, automaticallyActivatedFilter);
            }
            else
            {
                // The list starts empty, and the separator is added only once the list is
                // non-empty. Example: two filters named X and Y give "\"X\", \"Y\"". With zero
                // subscriptions the plural template gets an empty string.
                var automaticallyActivatedFiltersList = string.Empty;
                // Subscriptions are appended in the order they appear in the message.
                foreach (var filterSubscription in activatedFilter.DetectedFilterSubscriptions)
                {
                    // No separator is added before the first name.
                    if (!string.IsNullOrEmpty(automaticallyActivatedFiltersList))
                    {
                        // Comma separator between quoted names.
                        automaticallyActivatedFiltersList += ", ";
                    }

                    // Each name is wrapped in double quotes.
                    automaticallyActivatedFiltersList +=
                        "\"" + Global.Localization.LocalizationHelper.GetFilterNameByFilterId(filterSubscription.FilterId) + "\"";
                }

                // The plural template receives the joined, quoted list.
                body = string.Format(UI.Properties.Resources.FiltersAutomaticalyActivatedPopupContent, automaticallyActivatedFiltersList);
            }

            // More opens the "SettingsAdBlocker" settings tab. The secondary button turns off
            // language filter auto-detection in the protection settings.
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Default,
                Text = body,
                Title = title,
                PrimaryAction = new ToastAction
                {
                    Action = () => App.ShowSettingsTab("SettingsAdBlocker"),
                    Text = UI.Properties.Resources.More
                },
                SecondaryAction = new ToastAction
                {
                    Action = () => ClientSettingsService.ProtectionSettingsUI.IsLanguagesFiltersAutoDetectionEnabled = false,
                    Text = UI.Properties.Resources.DisableAutoActivationPopupButton
                }
            };

            // Default toast with two buttons.
            ShowToast(toast);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowBrowserApiFilterRuleChangedPopup(ServiceBrowserApiFilterRuleChangedMessage serviceMessage)
        {
            // A null OldRuleText is read as "rule added", and anything else as "rule removed". The
            // same null test also picks the protection-disabled or protection-enabled template
            // below.
            var firstLine = serviceMessage.OldRuleText == null
                                ? UI.Properties.Resources.BrowserApiUserFilterChangedMessageRuleAdded
                                : UI.Properties.Resources.BrowserApiUserFilterChangedMessageRuleRemoved;

            // Exactly one of the three branches below writes the body.
            StringBuilder sb = new StringBuilder();
            // The branches are checked in order. A non-empty UrlForRemovingRules wins over
            // FilteringStatusChangedDomain, and only when both are empty is the rule text itself
            // shown.
            if (!string.IsNullOrEmpty(serviceMessage.UrlForRemovingRules))
            {
                // Body names the URL whose rules were cleaned.
                sb.AppendFormat(UI.Properties.Resources.BrowserApiUserFilterCleaned, serviceMessage.UrlForRemovingRules);
            }
            else if (!string.IsNullOrEmpty(serviceMessage.FilteringStatusChangedDomain))
            {
                // Body names the domain whose filtering status changed.
                sb.AppendFormat(serviceMessage.OldRuleText == null ? UI.Properties.Resources.BrowserApiUserFilterProtectionDisabled : UI.Properties.Resources.BrowserApiUserFilterProtectionEnabled,
                    serviceMessage.FilteringStatusChangedDomain);
            }
            else
            {
                // The added/removed line ends with a line break, so the rule text goes on a second
                // line.
                sb.AppendLine(firstLine);

                // The old rule text is preferred, and the new one is used only when the old one is
                // null.
                var rule = (serviceMessage.OldRuleText ?? serviceMessage.NewRuleText);

                // The rule is passed to CutToMaximumLength with a 60-character limit and "…" as
                // the marker.
                rule = SolleNix.Utils.Common.StringUtils.CutToMaximumLength(rule, 60, "…");

                // Second line holds the shortened rule.
                sb.Append(rule);
            }

            // The button opens the rules editor with 0 and false.
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Default,
                Text = sb.ToString(),
                Title = UI.Properties.Resources.BrowserApiUserFilterChangedCaption,
                PrimaryAction = new ToastAction
                {
                    Action = () => App.ShowRulesEditor(0, false),
                    Text = UI.Properties.Resources.BrowserApiUserFilterChangedOpenUserFilterButtonText
                }
            };

            // Default toast with the open-user-filter button.
            ShowToast(toast);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowBrowserApiNotAuthorizedPopup(ServiceBrowserApiNotAuthorizedMessage serviceMessage)
        {
            // Block toast with no action; nothing from the message is used.
            var toast = new ToastNotification()
            {
                Type = ToastNotificationType.Block,
                Text = UI.Properties.Resources.BrowserApiParentalControlNotAuthorizedText,
                Title = UI.Properties.Resources.BrowserApiAccessServiceNotAuthorizedHeaderText
            };

            // Shown without an action.
            ShowToast(toast);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowHttpsFilteringStatusChangedPopup(ServiceHttpsFilteringStatusChangedMessage serviceMessage)
        {
            // The builder holds a single formatted line.
            var sb = new StringBuilder();

            // IsEnabled chooses the enabled or disabled template, and the domain is formatted into
            // it.
            sb.AppendFormat(serviceMessage.IsEnabled ? UI.Properties.Resources.HttpsFilteringStatusEnabled : UI.Properties.Resources.HttpsFilteringStatusDisabled,
                serviceMessage.Domain);

            // The action has no Text and opens the HTTPS exclusions dialog on click.
            var toast = new ToastNotification
            {
                Type = ToastNotificationType.Default,
                Text = sb.ToString(),
                Title = UI.Properties.Resources.HttpsFilteringStatusChangedCaption,
                PrimaryAction = new ToastAction()
                {
                    Action = () => App.ShowInnerDialogView(new HttpsExclusionViewModel(null, null, ClientSettingsService), true)
                }
            };

            // Default toast.
            ShowToast(toast);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowConnectionErrorPopup()
        {
            // Warning toast for a connection error.
            var toast = new ToastNotification()
            {
                Type = ToastNotificationType.Warning,
                Text = UI.Properties.Resources.PopupConnectionErrorDescription,
                Title = UI.Properties.Resources.PopupConnectionErrorTitle
            };

            // Clicking opens the main window.
            toast.PrimaryAction = new ToastAction
            {
                Action = () => App.ShowMainWindow(),
                Text = UI.Properties.Resources.TaskbarMenuOpenSollenix
            };

            // Warning toast with an open-app button.
            ShowToast(toast);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowProxyPortBusyPopup(ServiceWrongProxyPortMessage msg)
        {
            // The busy port number from the message is formatted into both the title and the
            // description.
            var toast = new ToastNotification()
            {
                Type = ToastNotificationType.Warning,
                Text = string.Format(UI.Properties.Resources.PopupProxyPortBusyDescription, msg.Port),
                Title = string.Format(UI.Properties.Resources.PopupProxyPortBusyTitle, msg.Port),
                PrimaryAction = new ToastAction
                {
                    Action = ()=>App.ShowMainWindow(),
                    Text = UI.Properties.Resources.TaskbarMenuOpenSollenix
                },
            };

            // Warning toast whose button opens the main window.
            ShowToast(toast);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowDnsProxyInitializationFailedPopup()
        {
            // The action opens the "SettingsDns" settings tab.
            var toast = new ToastNotification()
            {
                Type = ToastNotificationType.Warning,
                Text = UI.Properties.Resources.PopupDnsProxyInitializationFailedDescription,
                Title = UI.Properties.Resources.PopupDnsProxyInitializationFailedTitle,
                PrimaryAction = new ToastAction()
                {
                    Action = () => App.ShowSettingsTab("SettingsDns"),
                    Text = UI.Properties.Resources.PopupDnsProxyInitializationActionText
                }
            };

            // Warning toast pointing to the DNS settings.
            ShowToast(toast);
        }
    }
}
