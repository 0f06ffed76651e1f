/*
 * Turns service and client events into tray notifications. Most Show methods fill a localized
 * Resources string with fields from the incoming message, build a ToastNotification with a type,
 * title, text and optional primary and secondary ToastAction, and pass it to ShowToast. Each
 * action is a lambda that captures the message and runs only when the user clicks it. Clicking can
 * open a browser link, an inner dialog, a settings or About tab, or change a setting.
 * ShowPushNotification differs: it renders HTML in its own NotificationWindow. The settings,
 * license, protection, network and update services the methods read are shared members of the
 * partial class.
 */
using Sollenix.Commons.Application;
using Sollenix.Global.Model.Application;
using Sollenix.Helpers;
using Sollenix.Ipc.Events;
using Sollenix.UI.Command;
using Sollenix.UI.Converters;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.ViewModel.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Threading;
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

namespace Sollenix
{
    public partial class TrayPopupManager : TrayPopupManagerBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowPushNotification(PushNotificationUI pushNotificationToShow)
        {
            // Without the Windows shell the push window is not created at all; a warning naming
            // the notification's title is logged and the method returns.
            if(!WindowsTools.IsWindowsShellLoaded())
            {
                Logger.Warn("Can't show a push notification \"{0}\" without windows shell.", pushNotificationToShow.Title);
                return;
            }

            // The browser control is sized from the notification's Width and Height before any
            // content is loaded into it.
            var popupWindow = new Sollenix.View.NotificationWindow.NotificationWindow();
            popupWindow.WBrowser.Width = pushNotificationToShow.Width;
            popupWindow.WBrowser.Height = pushNotificationToShow.Height;

            // Navigation to the HTML string, the title text and Show are all dispatched through
            // RunOnUiThread, so the window appears only after its content and title have been set.
            WpfUtils.RunOnUiThread(() =>
            {
                popupWindow.WBrowser.NavigateToString(pushNotificationToShow.DocumentHtml);
                popupWindow.NotificationTitle.Text = pushNotificationToShow.Title;
                popupWindow.Show();
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowBlockRequestPopup(ServiceUnsafeRequestBlockedMessage serviceUnsafeRequestBlockedMessage)
        {
            var text = Resources.UnsafePopupDescription + "\n" + Resources.UnsafePopupSiteUrl + " " + serviceUnsafeRequestBlockedMessage.RequestUrl;
            // The sound setting is read once, when the toast is built; the Audio player below is
            // created only when it is on, otherwise Audio is null.
            var playSound = ClientSettingsService.ProtectionSettingsUI.IsSoundNotificationsEnabled;

            var res = new ToastNotification
            {
                Type = ToastNotificationType.Warning,
                Text = text,
                Title = Resources.UnsafePopupThreatBlocked,
                PrimaryAction = new ToastAction
                {
                    Action = () =>
                    {
                        // Only the host of the blocked URL is sent. It is appended as an extra
                        // "&domain=" query parameter after the configured report link, so that
                        // link is expected to already carry a query string.
                        var host = UrlUtils.GetHost(serviceUnsafeRequestBlockedMessage.RequestUrl);
                        App.OpenBrowser(Global.Settings.ForwardLinks.WebsiteReportLinkFromPopup + "&domain=" + host);
                    }
                },
                Audio = playSound ? new SoundPlayer(Properties.Resources.Alarm) : null
            };

            ShowToast(res);
        }

        protected override bool AreNotificationsEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Looks up the advanced setting by its key. The "as bool?" cast yields null both
                // when the key is missing and when its value is not a bool.
                var enablePopupNotifications =
                    ClientSettingsService.AdvancedSettingsUI.FirstOrDefault(
                        x => x.Key == "AdvancedSettingsEnablePopupNotifications")?.Value as bool?;
                // Only an explicit false disables popups. Null (missing or non-bool) and true both
                // return true, so a settings list without this key keeps notifications on.
                if (enablePopupNotifications != false)
                    return true;
                Logger.Verbose("Sollenix popup notifications were disabled");
                return false;
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowUpdatedProgramPopup()
        {
            // A non-null Version in the current update info means an update is waiting. If
            // CurrentUpdateInfo itself is null, the "last version used" text is chosen.
            var text = ClientUpdateService.CurrentUpdateInfo?.Version != null ? Resources.AboutDialogUpdateAvailable : Resources.AboutDialogLastVersionUsed;

            var res = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = text,
                Title = Resources.UpdateBaloonCheckTitle,
                PrimaryAction = new ToastAction
                {
                    Action = () => App.ShowAboutTab(false),
                    Text = Resources.More
                }
            };

            ShowToast(res);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowUpdatedFiltersAndExtensionsPopup(List<UpdateResultUI> updateFilters, List<UpdateResultUI> updateUserscripts)
        {
            // Counts entries flagged Updated across both lists, treating a null list as 0. For
            // example, 2 updated of 3 filters plus 1 updated userscript gives 3.
            var count = (updateFilters?.Count(x => x.Updated) ?? 0) + (updateUserscripts?.Count(x => x.Updated) ?? 0);

            // A count of 0, including when both lists are null, switches to the "no updates found"
            // message, which takes no number.
            var resultText = count > 0
                ? string.Format(Resources.TrayUpdateSuccessBallonMessageFormat, count)
                : Resources.TrayUpdateNotFoundBallonMessageFormat;

            var res = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = resultText,
                Title = Resources.UpdateBaloonCheckTitle,
                PrimaryAction = new ToastAction
                {
                    Action = () => App.ShowInnerDialogView(new ExtendedUpdateDialogViewModel(updateFilters, updateUserscripts, () =>
                    {
                        // The dialog's close callback passes null to ShowInnerDialogView,
                        // replacing the extended update dialog with no inner view.
                        App.ShowInnerDialogView(null);
                    })),
                    Text = Resources.More
                }
            };

            ShowToast(res);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowEvCertificateIgnoredPopup(ServiceEvCertificateIgnoredMessage serviceEvCertificateIgnoredMessage)
        {
            // The domain whose EV certificate caused filtering to be skipped is placed into the
            // description.
            var text = string.Format(Resources.EvCertificateIgnoredPopupDescription, serviceEvCertificateIgnoredMessage.Domain);

            var res = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Title = Resources.EvCertificateIgnoredPopupTitle,
                Text = text,
                PrimaryAction = new ToastAction
                {
                    Action = () =>
                    {
                        // The exclusion dialog's view model is created only when the button is
                        // clicked, not when the toast is shown.
                        var filterAnywayNotificationViewModel = new EvFilterAnywayExclusionViewModel(
                            null, null, ClientSettingsService);

                        // The domain from the message is wrapped as a new HTTPS exclusion entry
                        // and pre-filled into the dialog's list.
                        var exclusion = new HttpsExclusionUI(serviceEvCertificateIgnoredMessage.Domain, false);
                        filterAnywayNotificationViewModel.Exclusions.AddNewItem(exclusion);

                        // FinalizeCollectionView is called after the item is added, so the new
                        // exclusion is part of the collection before the dialog is shown.
                        filterAnywayNotificationViewModel.Exclusions.FinalizeCollectionView();

                        App.ShowInnerDialogView(filterAnywayNotificationViewModel, true);
                    },
                    Text = Resources.EvFilterAnywayPopupButtonTitle
                }
            };

            ShowToast(res);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowUnknownCertificateDetectedPopup(ServiceUnknownCertificateDetectedMessage serviceUnknownCertificateDetectedMessage)
        {
            // The message's App value is formatted into the description text.
            var text = string.Format(Resources.UnknowCertificateDetectedPopupDescription, serviceUnknownCertificateDetectedMessage.App);
            var res = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Title = Resources.UnknowCertificateDetectedPopupTitle,
                Text = text,
                PrimaryAction = new ToastAction
                {
                    Action = () =>
                    {
                        // A fresh HTTPS settings view model is built from the settings, network
                        // and protection services at click time, only to reach its reinstall
                        // command.
                        var httpsSettingsViewModel = new HttpsSettingsViewModel(ClientSettingsService, ClientNetworkService, ClientProtectionService);
                        // The reinstall command runs through RunOnUiThread at Normal dispatcher
                        // priority, with null as the command parameter.
                        WpfUtils.RunOnUiThread(() => httpsSettingsViewModel.ReinstallSslCertificateCommand.Execute(null), true, false, DispatcherPriority.Normal);
                    },
                    Text = Resources.UnknowCertificateDetectedPopupButtonTitle
                }
            };

            ShowToast(res);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowUpdateSuccessPopup(ServiceUpdateSuccessMessage updateSuccessMessage)
        {
            // The version shown comes from ApplicationUtils.ShownVersion, the running build, not
            // from the message.
            var text = string.Format(Resources.UpdateSuccessBallonMessageFormat, ApplicationUtils.ShownVersion);
            // When the WFP driver is not enabled, a new line and the driver-switch description are
            // appended to the success text.
            if (!updateSuccessMessage.IsWfpDriverEnabled)
            {
                var message = Environment.NewLine + Resources.NetworkSettingsSwitchDriverConfirmationDescription;
                text += message;
            }

            var res = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = text,
                Title = Resources.UpdateBaloonSuccessTitle,
                PrimaryAction = new ToastAction
                {
                    Action = () => new OpenBrowserCommand().Execute(updateSuccessMessage.ReleaseNotesUrl),
                    Text = Resources.AboutDialogWhatsNewButton
                }
            };

            ShowToast(res);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowUpdateFailedPopup(ServiceUpdateFailedMessage updateFailedMessage)
        {
            // The failed target version comes from the message. No action is attached, so the
            // toast only informs.
            var text = string.Format(Resources.UpdateFailedBalloonMessageFormat, updateFailedMessage.UpdateVersion);

            var res = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = text,
                Title = Resources.UpdateFailedBaloonTitle
            };

            ShowToast(res);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowDriverFailedPopup()
        {
            // The driver failure reuses the connection-error title and has no action.
            var res = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = Resources.StartFilteringFailedMessage,
                Title = Resources.PopupConnectionErrorTitle
            };

            ShowToast(res);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowTrialStartedPopup()
        {
            Logger.Info("ShowTrialStartedPopup: Start");

            // The popup requires protection to be in the Active state at the moment of the call.
            var isActive = ClientProtectionService.State == ProtectionState.Active;
            // Convert.ToInt32 on a double rounds to the nearest integer, with ties to even. For
            // example, 13.6 days left gives 14 and 0.4 gives 0. A past expiration date gives a
            // negative number.
            var days = Convert.ToInt32((ClientLicenseService.LicenseInfo.ExpirationDate - DateTime.Now).TotalDays);
            // The toast is shown only when at least one whole rounded day remains and protection
            // is active.
            if (days > 0 && isActive)
            {
                // DeclensionUtils picks one of the three localized forms (singular, dual, plural)
                // for the day count in the application language. The chosen format string is then
                // filled with the same days value.
                var text = string.Format(DeclensionUtils.ChooseDeclensionForNumber(days,
                    Global.Localization.Localization.ApplicationLanguage,
                    new[]
                    {
                        Sollenix.UI.Properties.Resources.ExperimentTrialStartedPopupTextSingular,
                        Sollenix.UI.Properties.Resources.ExperimentTrialStartedPopupTextDual,
                        Sollenix.UI.Properties.Resources.ExperimentTrialStartedPopupTextPlural
                    }), days);
                var res = new ToastNotification
                {
                    Type = ToastNotificationType.Success,
                    Text = text,
                    Title = Resources.ExperimentTrialStartedPopupHeader
                };

                ShowToast(res);
            }
            else
            {
                // This branch is taken both when days is zero or less and when protection is not
                // active.
                Logger.Warn("Cannot show ShowTrialStartedPopup, protection isn't enabled");
                // Returning here skips the "End" log entry, so that entry appears only when a
                // toast was shown.
                return;
            }

            Logger.Info("ShowTrialStartedPopup: End");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowLicenseExpiringPopup(ClientLicenseExpiringMessage message)
        {
            // The converter is called in IValueConverter form, with the current time as the value
            // and the expiration date as the parameter. Its result becomes the argument of the
            // expiring-text format.
            var dateConverter = new TimeSpanConverter();
            var text = string.Format(Resources.TrialExpiringPopupText, dateConverter.Convert(DateTime.Now, null, message.LicenseInfo.ExpirationDate, null));

            // Trial is decided here by the license Status. The expired popup below decides it by
            // the application key instead.
            var isTrial = message.LicenseInfo.Status == Global.Model.License.LicenseStatus.Trial;

            // The title format receives either the Trial or the License word.
            var title = string.Format(Resources.TrialExpiringPopupTitle, isTrial ? Resources.Trial : Resources.License);

            // In the primary action, "+" binds tighter than "?:", so "&key=" and the application
            // key are appended only to the prolongation link. The trial purchase link is opened
            // without a key. The secondary action opens the About tab for activation.
            var res = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = text,
                Title = title,
                PrimaryAction = new ToastAction
                {
                    Action = () => new OpenBrowserCommand().Execute(isTrial ? Global.Settings.ForwardLinks.PurchaseExpiringTrialPopupLink : Global.Settings.ForwardLinks.ProlongateExpiringPopupLink + "&key=" + message.LicenseInfo.ApplicationKey),
                    Text = isTrial ? Resources.Purchase : Resources.Extend
                },
                SecondaryAction = new ToastAction
                {
                    Action = () => App.ShowAboutTab(false),
                    Text = Resources.Activate
                }
            };

            ShowToast(res);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowAdvancedSettingsSaveErrorPopup()
        {
            // The action reopens the advanced settings editor as an inner dialog, with two null
            // arguments and the settings service. It sets no button Text.
            var res = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = Resources.AdvancedSettingsSaveErrorText,
                Title = Resources.AdvancedSettingsSaveErrorTitle,
                PrimaryAction = new ToastAction
                {
                    Action = () => App.ShowInnerDialogView(new AdvancedSettingsEditDialogViewModel(null, null, ClientSettingsService), true),
                }
            };

            ShowToast(res);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowSettingsUpgradeFailedPopup()
        {
            // The backup directory path is shown in the text, and the action opens that same
            // directory.
            var text = string.Format(Resources.SettingsUpgradeFailedPopupText, Global.Settings.Locations.BackupDirectory);
            var res = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = text,
                Title = Resources.SettingsUpgradeFailedPopupTitle,
                PrimaryAction = new ToastAction
                {
                    Action = () => DirectoryUtils.OpenDirectory(Global.Settings.Locations.BackupDirectory),
                    Text = Resources.OpenFolder
                }
            };

            ShowToast(res);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowLicenseExpiredMessage(ClientLicenseExpiredMessage message)
        {
            // A null or empty application key is treated as a trial. This chooses both the text
            // and which purchase or renewal link is opened.
            var isTrial = string.IsNullOrEmpty(message.LicenseInfo.ApplicationKey);
            var title = Resources.SolleNixDoesNotWork;

            // As in the expiring popup, "&key=" is appended only to the renewal link. The trial
            // purchase link gets no key.
            var res = new ToastNotification
            {
                Type = ToastNotificationType.Warning,
                Text = isTrial ? Resources.TrialExpired : Resources.LicenseExpired,
                Title = title,
                PrimaryAction = new ToastAction
                {
                    Action = () => new OpenBrowserCommand().Execute(isTrial ? Global.Settings.ForwardLinks.PurchaseExpiredTrialPopupLink : Global.Settings.ForwardLinks.ProlongateExpiredPopupLink + "&key=" + message.LicenseInfo.ApplicationKey),
                    Text = isTrial ? Resources.Purchase : Resources.Renew
                }
            };

            ShowToast(res);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowLanguageSpecificFilterAutoActivatedPopup(ServiceLanguageSpecificFilterEnabledMessage activatedFilter)
        {
            // Starts empty so the multi-filter loop can tell whether a separator is needed.
            var filterNames = string.Empty;
            string text;

            // With exactly one subscription, the singular message is used and the filter name is
            // inserted without quotes.
            if (activatedFilter.DetectedFilterSubscriptions.Count == 1)
            {
                // The filter name is looked up by the first subscription's FilterId.
                var filterName = Global.Localization.LocalizationHelper.GetFilterNameByFilterId(activatedFilter.DetectedFilterSubscriptions[0].FilterId);
                filterNames = filterName;
                text = string.Format(Resources.FilterAutomaticalyActivatedPopupContent, filterNames);
            }
            else
            {
                // With several subscriptions, each name is quoted and a ", " separator is added
                // before every name except the first. For names A and B this builds "A", "B" with
                // quotes. An empty list also lands here and formats the plural message with an
                // empty name list.
                foreach (var detectedFilterSubscription in activatedFilter.DetectedFilterSubscriptions)
                {
                    // Because each entry includes its quotes, filterNames is non-empty after the
                    // first pass even if a looked-up name is empty.
                    if (!string.IsNullOrEmpty(filterNames))
                    {
                        filterNames += ", ";
                    }

                    filterNames += $"\"{Global.Localization.LocalizationHelper.GetFilterNameByFilterId(detectedFilterSubscription.FilterId)}\"";
                }

                text = string.Format(Resources.FiltersAutomaticalyActivatedPopupContent, filterNames);
            }

            // The secondary action switches off language-filter auto-detection directly on the
            // protection settings, without opening any view.
            var res = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = text,
                Title = Resources.FilterAutomaticalyActivatedPopupTitle,
                PrimaryAction = new ToastAction
                {
                    Action = () => App.ShowSettingsTab("SettingsAdBlocker"),
                    Text = Resources.More
                },
                SecondaryAction = new ToastAction
                {
                    Action = () => ClientSettingsService.ProtectionSettingsUI.IsLanguagesFiltersAutoDetectionEnabled = false,
                    Text = Resources.DisableAutoActivationPopupButton
                }
            };

            ShowToast(res);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowBrowserApiFilterRuleChangedPopup(ServiceBrowserApiFilterRuleChangedMessage serviceMessage)
        {
            // The text to display is the old rule when one exists, and otherwise the new rule.
            var resultMessageText = serviceMessage.OldRuleText is null ? serviceMessage.NewRuleText : serviceMessage.OldRuleText;

            var sb = new StringBuilder();
            // The three cases are checked in order: a URL whose rules were removed, then a domain
            // whose filtering status changed, then a plain rule change. Only the first non-empty
            // one is reported.
            if (!string.IsNullOrEmpty(serviceMessage.UrlForRemovingRules))
                sb.AppendFormat(Resources.BrowserApiUserFilterCleaned, serviceMessage.UrlForRemovingRules);
            else if (!string.IsNullOrEmpty(serviceMessage.FilteringStatusChangedDomain))
            {
                // A missing old rule is read as protection disabled for the domain; a present old
                // rule selects the enabled message.
                var isDisabled = serviceMessage.OldRuleText == null;
                sb.AppendFormat(isDisabled
                        ? Resources.BrowserApiUserFilterProtectionDisabled
                        : Resources.BrowserApiUserFilterProtectionEnabled
                    , serviceMessage.FilteringStatusChangedDomain);
            }
            else
            {
                // The header line says removed when an old rule exists and added otherwise. The
                // rule text follows on the next line.
                sb.AppendLine(
                    serviceMessage.OldRuleText != null
                    ? Resources.BrowserApiUserFilterChangedMessageRuleRemoved
                    : Resources.BrowserApiUserFilterChangedMessageRuleAdded);

                // Long rule text is shortened through CutToMaximumLength with a 60-character limit
                // and "…" as the marker.
                sb.Append(StringUtils.CutToMaximumLength(resultMessageText, 60, "…"));
            }


            // The action opens the rules editor with arguments 0 and false.
            var notification = new ToastNotification()
            {
                Type = ToastNotificationType.Success,
                Text = sb.ToString(),
                Title = Resources.BrowserApiUserFilterChangedCaption,
                PrimaryAction = new ToastAction()
                {
                    Action = () => App.ShowRulesEditor(0, false),
                    Text = Resources.BrowserApiUserFilterChangedOpenUserFilterButtonText,
                },
            };

            ShowToast(notification);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowBrowserApiNotAuthorizedPopup(ServiceBrowserApiNotAuthorizedMessage serviceMessage)
        {
            // A warning without any action.
            var notification = new ToastNotification
            {
                Type = ToastNotificationType.Warning,
                Text = Resources.BrowserApiParentalControlNotAuthorizedText,
                Title = Resources.BrowserApiAccessServiceNotAuthorizedHeaderText
            };

            ShowToast(notification);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowHttpsFilteringStatusChangedPopup(ServiceHttpsFilteringStatusChangedMessage serviceMessage)
        {
            var sb = new StringBuilder();
            // The enabled or disabled wording is chosen from IsEnabled and filled with the domain.
            // It is the builder's only content.
            sb.AppendFormat(serviceMessage.IsEnabled ? Resources.HttpsFilteringStatusEnabled : Resources.HttpsFilteringStatusDisabled, serviceMessage.Domain);

            // The action opens the HTTPS exclusion dialog with two null arguments and the settings
            // service. It sets no button Text.
            var notification = new ToastNotification
            {
                Type = ToastNotificationType.Success,
                Text = sb.ToString(),
                Title = Resources.HttpsFilteringStatusChangedCaption,
                PrimaryAction = new ToastAction
                {
                    Action = () => App.ShowInnerDialogView(new HttpsExclusionViewModel(null, null, ClientSettingsService), true),
                },
            };

            ShowToast(notification);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowConnectionErrorPopup()
        {
            // The action is the ShowMainWindow method group, run with no arguments on click.
            var notification = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = Resources.PopupConnectionErrorDescription,
                Title = Resources.PopupConnectionErrorTitle,
                PrimaryAction = new ToastAction
                {
                    Action = App.ShowMainWindow,
                    Text = Resources.TaskbarMenuOpenSollenix
                }
            };

            ShowToast(notification);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowProxyPortBusyPopup(ServiceWrongProxyPortMessage msg)
        {
            // The busy port from the message is formatted into both the title and the description.
            var notification = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = string.Format(Resources.PopupProxyPortBusyDescription, msg.Port),
                Title = string.Format(Resources.PopupProxyPortBusyTitle, msg.Port),
                PrimaryAction = new ToastAction
                {
                    Action = App.ShowMainWindow,
                    Text = Resources.TaskbarMenuOpenSollenix
                }
            };

            ShowToast(notification);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowDnsProxyInitializationFailedPopup()
        {
            // The action opens the settings tab with the "SettingsDns" key.
            var notification = new ToastNotification
            {
                Type = ToastNotificationType.Error,
                Text = Resources.PopupDnsProxyInitializationFailedDescription,
                Title = Resources.PopupDnsProxyInitializationFailedTitle,
                PrimaryAction = new ToastAction
                {
                    Action = () => App.ShowSettingsTab("SettingsDns"),
                    Text = Resources.PopupDnsProxyInitializationActionText
                }
            };

            ShowToast(notification);
        }
    }
}
