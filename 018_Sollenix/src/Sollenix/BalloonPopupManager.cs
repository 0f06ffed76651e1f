/*
 * Builds tray balloon popups for the application's notifications and shows them through the
 * taskbar icon. Each public method fills a BalloonPopupViewModel with a caption, an icon, a
 * message and a list of BalloonPopupCommand buttons. When clicked, the buttons' CommandAction
 * lambdas open a browser, switch views or change configuration. The finished view model goes to
 * ShowBalloon, except unsafe-request alerts, which go to ShowListBalloon so several alerts collect
 * in one ListBalloonPopupViewModel. Both show methods move themselves onto the WPF dispatcher
 * thread when called from another thread. They also record the shown view model in balloonPopup so
 * ShowLastBalloon can display it again.
 */
namespace Sollenix
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Threading;

    using Sollenix.Commons.Lang;
    using Sollenix.Commons.Network;
    using Sollenix.Commons.Windows;
    using Sollenix.Dialogs;
    using Sollenix.Domain.EventArguments;
    using Sollenix.Domain.Filters;
    using Sollenix.Domain.Settings;
    using Sollenix.Domain.State;
    using Sollenix.Model;
    using Sollenix.Tray;
    using Sollenix.UI;
    using Sollenix.UI.Controllers;
    using Sollenix.UI.Model;
    using Sollenix.UI.Properties;
    using Sollenix.ViewModel;
    using Sollenix.ViewModel.Tray;

    /// <summary>
    /// Popup manager for showing popups
    /// </summary>
    public class BalloonPopupManager
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="BalloonPopupManager"/> class
        /// </summary>
        /// <param name="taskbarIcon">Taskbar icon</param>
        /// <param name="viewModel"><see cref="MainWindowViewModel"/></param>
        public BalloonPopupManager(Sollenix.TaskbarIcon.TaskbarIcon taskbarIcon, MainWindowViewModel viewModel)
        {
            Logger.Verbose("BalloonPopupManager initializing");
            this.taskbarIcon = taskbarIcon;
            // Assigning through the class name stores the view model in a static field.
            // Constructing another manager therefore changes what the buttons on already shown
            // balloons of any instance navigate with.
            BalloonPopupManager.viewModel = viewModel;
            // The application tour URL is captured once here. The install-success tour button
            // opens this stored value and ignores its own command parameter.
            this.safeBrowsingPhishingUrl = Resources.ApplicationTourUrl;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows information balloon popup
        /// </summary>
        /// <param name="caption">Popup caption</param>
        /// <param name="text">Message text</param>
        public void ShowInfoBalloon(string caption, string text)
        {
            BalloonPopupViewModel balloon;

            // A plain balloon with no buttons. Like most methods here, it closes after
            // BalloonCloseTimeout, which is 15000 ms.
            balloon = new BalloonPopupViewModel { Caption = caption, Icon = BalloonIcon.Info };
            balloon.Message = text;

            this.ShowBalloon(balloon, BalloonCloseTimeout);
        }

        /// <summary>
        /// Shows warning balloon popup
        /// </summary>
        /// <param name="caption">Popup caption</param>
        /// <param name="text">Message text</param>
        public void ShowWarningBalloon(string caption, string text)
        {
            BalloonPopupViewModel balloon;

            // Same as ShowInfoBalloon except for the Warning icon. There are no buttons, so the
            // user can only read the text.
            balloon = new BalloonPopupViewModel { Caption = caption, Icon = BalloonIcon.Warning };
            balloon.Message = text;

            this.ShowBalloon(balloon, BalloonCloseTimeout);
        }

        /// <summary>
        /// Shows warning balloon popup
        /// </summary>
        /// <param name="caption">Popup caption</param>
        /// <param name="text">Message text</param>
        /// <param name="targetViewName">glance-name target view</param>
        /// <param name="buttonText">Text on button in popup</param>
        public void ShowWarningBalloon(string caption, string text, string targetViewName, string buttonText)
        {
            BalloonPopupViewModel balloon;
            balloon = new BalloonPopupViewModel { Caption = caption, Icon = BalloonIcon.Warning };
            balloon.Message = text;

            // The view name travels as CommandParameter and is cast back with "as string" on
            // click. A non-string parameter would therefore reach App.ShowView as null.
            balloon.PopupCommands = new List<BalloonPopupCommand>
            {
                new BalloonPopupCommand
                {
                    // IsHyperLink is set on this view button, but not on the button of the error
                    // overload that otherwise has the same shape.
                    CommandAction = parameter => { App.ShowView(parameter as string); return true; },
                    CommandName = buttonText,
                    CommandParameter = targetViewName,
                    IsHyperLink = true
                }
            };

            this.ShowBalloon(balloon, BalloonCloseTimeout);
        }

        /// <summary>
        /// Shows information balloon popup
        /// </summary>
        /// <param name="caption">Popup caption</param>
        /// <param name="text">Message text</param>
        /// <param name="targetUrl">URL to site, that should be opened in browser</param>
        /// <param name="buttonText">Text on button in popup</param>
        /// <param name="notifyIconText">Notification text</param>
        public void ShowInfoBalloonWithHyperLink(string caption, string text, string targetUrl, string buttonText, string notifyIconText)
        {
            BalloonPopupViewModel balloon;

            balloon = new BalloonPopupViewModel { Caption = caption, Icon = BalloonIcon.Info };
            balloon.Message = text;

            // The notifyIconText is shown as separate notification text, coloured yellow,
            // alongside Message. Only this overload sets NotificationText among the plain info and
            // warning balloons.
            balloon.NotificationText = notifyIconText;
            balloon.IsNotificationColorYellow = true;
            balloon.PopupCommands = new List<BalloonPopupCommand>
            {
                new BalloonPopupCommand
                {
                    // The target URL is carried as CommandParameter and opened in the browser on
                    // click. The button is not flagged as a hyperlink.
                    CommandAction = parameter => { App.OpenBrowser(parameter as string); return true; },
                    CommandName = buttonText,
                    CommandParameter = targetUrl
                }
            };

            this.ShowBalloon(balloon, BalloonCloseTimeout);
        }

        /// <summary>
        /// Shows warning balloon popup
        /// </summary>
        /// <param name="caption">Popup caption</param>
        /// <param name="text">Message text</param>
        /// <param name="targetUrl">URL to site, that should be opened in browser</param>
        /// <param name="buttonText">Text on button in popup</param>
        public void ShowWarningBalloonWithHyperlink(string caption, string text, string targetUrl, string buttonText)
        {
            BalloonPopupViewModel balloon;
            balloon = new BalloonPopupViewModel { Caption = caption, Icon = BalloonIcon.Warning };
            balloon.Message = text;

            // Same single-button browser link as the info variant, but with a Warning icon and no
            // notification text.
            balloon.PopupCommands = new List<BalloonPopupCommand>
            {
                new BalloonPopupCommand
                {
                    CommandAction = parameter => { App.OpenBrowser(parameter as string); return true; },
                    CommandName = buttonText,
                    CommandParameter = targetUrl
                }
            };

            this.ShowBalloon(balloon, BalloonCloseTimeout);
        }

        /// <summary>
        /// Shows error balloon popup
        /// </summary>
        /// <param name="caption">Popup caption</param>
        /// <param name="text">Message text</param>
        public void ShowErrorBalloon(string caption, string text)
        {
            BalloonPopupViewModel balloon;
            balloon = new BalloonPopupViewModel { Caption = caption, Icon = BalloonIcon.Error };
            balloon.Message = text;

            this.ShowBalloon(balloon, BalloonCloseTimeout);
        }

        /// <summary>
        /// Shows error balloon popup
        /// </summary>
        /// <param name="caption">Popup caption</param>
        /// <param name="text">Message text</param>
        /// <param name="targetViewName">glance-name target view</param>
        /// <param name="buttonText">Text on button in popup</param>
        public void ShowErrorBalloon(string caption, string text, string targetViewName, string buttonText)
        {
            BalloonPopupViewModel balloon;
            balloon = new BalloonPopupViewModel { Caption = caption, Icon = BalloonIcon.Error };
            balloon.Message = text;
            // Same as the warning overload with a view button, except that IsHyperLink is left
            // unset.
            balloon.PopupCommands = new List<BalloonPopupCommand>
            {
                new BalloonPopupCommand
                {
                    CommandAction = parameter => { App.ShowView(parameter as string); return true; },
                    CommandName = buttonText,
                    CommandParameter = targetViewName
                }
            };

            this.ShowBalloon(balloon, BalloonCloseTimeout);
        }

        /// <summary>
        /// Shows message that parental control was disabled
        /// </summary>
        public void ShowParentalControlDisabledBaloon()
        {
            BalloonPopupViewModel balloon;
            balloon = new BalloonPopupViewModel { 
                Caption = Resources.ParentalControlDisabledCaption, 
                Icon = BalloonIcon.Info,
                Message =  Resources.ParentalControlDisabledText
            };

            // The upgrade URL is read when the balloon is built, not when the button is clicked.
            // The explicit cast throws InvalidCastException if LicenseInfo is not a LicenseInfoUI.
            string targetUrl = ((LicenseInfoUI)ServiceController.Instance.ApplicationController.LicenseInfo).UpgradeUrl;
            var button = new BalloonPopupCommand
                {
                    CommandAction = parameter =>
                        {
                            App.OpenBrowser(parameter as string);
                            return true;
                        },
                    CommandName = Resources.ProtectionGeneralParentalControlUpgradeButton,
                    CommandParameter = targetUrl
                };
            // The single upgrade button opens the captured URL in the browser.
            balloon.PopupCommands = new List<BalloonPopupCommand> { button };
            this.ShowBalloon(balloon, BalloonCloseTimeout);
        }

        /// <summary>
        /// Shows balloon info popup that update is ready
        /// </summary>
        public void ShowUpdateBalloon(UpdateInfo updateInfo)
        {
            BalloonPopupViewModel balloon;
            // The Message formats updateInfo.Version into the resource string, so updateInfo must
            // not be null here.
            balloon = new BalloonPopupViewModel {
                Caption = Resources.UpdateBalloon_Caption,
                Icon = BalloonIcon.Info,
                Message = string.Format(Resources.UpdateBalloon_Message, updateInfo.Version)
            };

            BalloonPopupCommand updateButton = new BalloonPopupCommand
            {
                CommandAction = e =>
                {
                    // The update button receives updateInfo through CommandParameter and opens
                    // UpdateDialog modally. ShowDialog blocks this click handler until the dialog
                    // closes.
                    UpdateDialog dialog = new UpdateDialog(e as UpdateInfo);
                    bool? result = dialog.ShowDialog();

                    if (dialog.DialogResult == null && result != null && result.HasValue && result.Value)
                    {
                        // App.CloseApp(true) runs only when the combined check on the dialog's
                        // results passes. Otherwise the action still returns true.
                        App.CloseApp(true);
                    }

                    return true;
                },
                CommandName = Resources.UpdateBalloon_UpdateButtonText,
                CommandParameter = updateInfo
            };

            BalloonPopupCommand releaseNotesButton = new BalloonPopupCommand
            {
                CommandAction = e =>
                {
                    // Opens MoreInfoUrl, which was captured as the CommandParameter when the
                    // balloon was built.
                    App.OpenBrowser(e as string);
                    // Returns false, unlike every other command action in this class.
                    return false;
                },
                CommandName = Resources.UpdateBalloon_ReleaseNotesButtonText,
                CommandParameter = updateInfo.MoreInfoUrl
            };

            BalloonPopupCommand ignoreButton = new BalloonPopupCommand
            {
                CommandAction = e =>
                {
                    // Ignoring goes through the UpdateController. The UpdateInfo passed as
                    // parameter is not read by this action.
                    var controller = ServiceController.Instance.UpdateController;
                    controller.IgnoreUpdate();
                    return true;
                },
                CommandName = Resources.UpdateBalloon_IgnoreButtonText,
                CommandParameter = updateInfo
            };

            // The buttons appear in list order: update, release notes, ignore.
            balloon.PopupCommands = new List<BalloonPopupCommand> { updateButton, releaseNotesButton, ignoreButton };
            
            this.ShowBalloon(balloon, BalloonCloseTimeout);
        }

        /// <summary>
        /// Shows balloon info popup after sollenix install
        /// </summary>
        public void ShowInstallSuccessBalloon()
        {
            BalloonPopupViewModel balloon;
            balloon = new BalloonPopupViewModel { Caption = Resources.SollenixInstallSuccessPopupCaption, Icon = BalloonIcon.Info };
            balloon.Message = Resources.SollenixInstallSuccessPopupMessage;
            // Starts empty. The tour button and then the open-app button are appended below.
            balloon.PopupCommands = new List<BalloonPopupCommand>();

            // Application tour button
            BalloonPopupCommand tourButton = new BalloonPopupCommand
            {
                CommandAction = parameter => { App.OpenBrowser(this.safeBrowsingPhishingUrl); return true; },
                CommandName = Resources.SollenixInstallSuccessPopupTour
            };

            // Open application button
            BalloonPopupCommand openAppButton = new BalloonPopupCommand
            {
                CommandAction = parameter =>
                {
                    // viewModel is the static field, read at click time. When it is null the click
                    // does nothing visible but still returns true.
                    if (viewModel != null)
                    {
                        // Navigates the menu before showing the window, so the window appears
                        // already on the install-success menu entry.
                        viewModel.Menu.Navigate(InstallSuccessMenuKey);
                        ShowMainWindow();
                    }

                    return true;
                },
                CommandName = Resources.SollenixInstallSuccessPopupAppOpen
            };

            balloon.PopupCommands.Add(tourButton);
            balloon.PopupCommands.Add(openAppButton);

            this.ShowBalloon(balloon, BalloonCloseTimeout);
        }

        /// <summary>
        /// Shows popup about unsafe request, that should be blocked, but was ignored by Filter Response Parameters
        /// </summary>
        /// <param name="requestProceedEventArgs">Intercepted request</param>
        public void ShowUnsafeRequestBlockedBalloon(RequestProcessedEventArgs requestProceedEventArgs)
        {
            BalloonPopupViewModel balloon = this.BuildUnsafeRequestBlockedBalloon(requestProceedEventArgs);

            // The list balloon is created lazily on the first alert. Its OnPopupClosed handler is
            // attached to BalloonClosed only at that moment, so it is subscribed once for the
            // manager's lifetime.
            if (listBalloon == null)
            {
                listBalloon = new ListBalloonPopupViewModel();
                taskbarIcon.BalloonClosed += this.listBalloon.OnPopupClosed;
            }

            // Each alert is appended to the same list view model. ShowListBalloon then either
            // opens a popup for it or leaves the current one open.
            listBalloon.Add(balloon);
            ShowListBalloon(listBalloon, BalloonCloseTimeout);

            // The sound setting is read per alert, after the popup is requested. Three alerts in a
            // row with sound alerts on play the alarm three times.
            var antiphishingConfiguration = (AntiphishingConfigurationUI)ServiceController.Instance.ConfigurationController.AntiphishingConfiguration;
            var needToPlaySound = antiphishingConfiguration.IsSoundAlertsUsed;
            if (needToPlaySound)
            {
                SoundUtils.PlaySound(Resources.Alarm);
            }
        }

        /// <summary>
        /// Shows popup about service connection fault
        /// </summary>
        public void ShowConnectionFaultBaloon()
        {
            // Reuses the error overload that has a view button, with String.Empty as the target
            // view name. The "More" button therefore passes an empty string to App.ShowView.
            this.ShowErrorBalloon(Sollenix.UI.Properties.Resources.PopupServiceCommunicationError, Sollenix.UI.Properties.Resources.PopupServiceConnectFaultMessage, String.Empty, Sollenix.UI.Properties.Resources.More);
        }

        /// <summary>
        /// Shows popup about license info (about expired or about to expire license)
        /// </summary>
        public void ShowLicenseInfoBalloon()
        {
            // The explicit cast requires LicenseInfo to be a LicenseInfoUI. Otherwise it throws
            // before any flag is read.
            var licenseInfo = (LicenseInfoUI)ServiceController.Instance.ApplicationController.LicenseInfo;

            bool isLicenseExpired = licenseInfo.IsLicenseExpired;
            bool isLicenseExpiring = licenseInfo.IsLicenseExpiring;

            // Returns without showing anything when the license is neither expired nor expiring.
            if (!isLicenseExpired && !isLicenseExpiring)
            {
                //Nothing to notify
                return;
            }

            // When both flags are true, the expired caption wins. For example, expired=true and
            // expiring=true picks LicensePopup_CaptionExpired.
            string caption = (isLicenseExpired) ? Sollenix.UI.Properties.Resources.LicensePopup_CaptionExpired : Sollenix.UI.Properties.Resources.LicensePopup_CaptionExpiring;
            string message = licenseInfo.LicenseExpiringMessage;
            string discountText = licenseInfo.DiscountText;
            string licenseButtonText = licenseInfo.LicenseButtonText;
            string activateButtonText = Sollenix.UI.Properties.Resources.LicenseActivate;

            // The discount text goes into NotificationText. Both buttons carry licenseInfo as
            // parameter, but only BuyLicenseCommand reads it.
            var balloon = new BalloonPopupViewModel { Caption = caption, Icon = BalloonIcon.Warning, Message = message, NotificationText = discountText };
            balloon.PopupCommands = new List<BalloonPopupCommand>
            {
                new BalloonPopupCommand
                {
                    // The button text comes from the license info itself, while the activate
                    // button uses a fixed resource string.
                    CommandName = licenseButtonText,
                    CommandParameter = licenseInfo,
                    CommandAction = BuyLicenseCommand
                },
                new BalloonPopupCommand
                {
                    CommandName = activateButtonText,
                    CommandParameter = licenseInfo,
                    CommandAction = a => { App.ShowView(LicenseActivationViewName); return true; }
                }
            };

            ShowBalloon(balloon, BalloonCloseTimeout);
        }

        /// <summary>
        /// Shows popup about filters received automatically.
        /// </summary>
        /// <param name="activatedFilters">Activated filters.</param>
        public void ShowAutoActivatedFilterBalloon(IEnumerable<FilterSubscription> activatedFilters)
        {
            // Entries are joined with a line break placed before every entry but the first. Two
            // subscriptions give the formatted line for A, a newline, then the formatted line for
            // B. With no subscriptions the message is empty, but the balloon is still shown.
            var sb = new StringBuilder();

            foreach (FilterSubscription subscription in activatedFilters)
            {
                if (sb.Length > 0)
                {
                    sb.AppendLine();
                }

                // Each subscription is turned into a display name and formatted through
                // AutoEnableFilterPopupMessage.
                string name = AntibannerFilterUI.GetSubscriptionName(subscription);
                sb.AppendFormat(Resources.AutoEnableFilterPopupMessage, name);
            }

            var descriptionButton = new BalloonPopupCommand
            {
                CommandName = Resources.More,
                CommandAction = a =>
                {
                    if (viewModel != null)
                    {
                        // Navigates to the menu key from Resources.TrayMenuMiddlewareFilterKey,
                        // then brings up the main window. Nothing happens when there is no view
                        // model.
                        viewModel.Menu.Navigate(Resources.TrayMenuMiddlewareFilterKey);
                        ShowMainWindow();
                    }

                    return true;
                },
                IsHyperLink = true
            };

            var disableFiltersButton = new BalloonPopupCommand
            {
                CommandName = Resources.DisableAutoActivationFiltersButton,
                CommandAction = a =>
                {
                    // This action only clears IsFiltersAutoDetect in configuration. The filters
                    // listed in the message are not touched here.
                    ServiceController.Instance.ConfigurationController.AntibannerConfiguration.IsFiltersAutoDetect = false;
                    return true;
                },
                IsImportantly = true
            };

            var popupViewModel = new BalloonPopupViewModel
            {
                Caption = Resources.AutoEnableFilterPopupCaption,
                Icon = BalloonIcon.Info,
                Message = sb.ToString()
            };

            popupViewModel.PopupCommands = new List<BalloonPopupCommand>
            {
                descriptionButton,
                disableFiltersButton,
            };
            
            this.ShowBalloon(popupViewModel, BalloonCloseTimeout);
        }

        /// <summary>
        /// Shows popup about incompatible app.
        /// </summary>
        /// <param name="appConflictCheck">AppConflictCheck to show in popup.</param>
        public void ShowAppConflictCheckBalloon(AppConflictCheck appConflictCheck)
        {
            string caption;
            BalloonPopupViewModel popupViewModel;

            caption = Resources.ConflictCheck_WarningCaption;
            // ApplicationName fills the warning message. Only the conflict's name and web page
            // hash are read for display and navigation.
            var popupMessage = string.Format(Resources.ConflictCheck_WarningMessage, appConflictCheck.ApplicationName);

            var ignoreApp = new BalloonPopupCommand
            {
                CommandAction = e =>
                    {
                        // The single "More" button both records the conflict as ignored and opens
                        // AppConflictInfoUrl followed by ConflictWebPageHash. It uses the captured
                        // appConflictCheck, not its parameter.
                        ServiceController.Instance.ApplicationController.IgnoreApplicationConflict(appConflictCheck);
                        App.OpenBrowser(String.Concat(AppConflictInfoUrl, appConflictCheck.ConflictWebPageHash));
                        return true;
                    },
                CommandName = Resources.More,
                CommandParameter = appConflictCheck
            };

            popupViewModel = new BalloonPopupViewModel
            {
                Caption = caption, 
                Icon = BalloonIcon.Warning, 
                Message = popupMessage,
                PopupCommands = new List<BalloonPopupCommand> { ignoreApp }
            };

            this.ShowBalloon(popupViewModel, BalloonCloseTimeout);
        }

        /// <summary>
        /// Shows last popup
        /// </summary>
        public void ShowLastBalloon()
        {
            // There is nothing to reshow before any balloon has been shown.
            if (balloonPopup == null)
            {
                return;
            }

            // Reshows the last view model, which may be the list balloon, with the selector text
            // hidden. It uses a 45000 ms timeout instead of 15000.
            balloonPopup.HasSelectorText = false;
            this.ShowBalloon(balloonPopup, 45000);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Show balloon
        /// </summary>
        /// <param name="balloon">Balloon to show</param>
        /// <param name="closeAfterTimeout">timeout after which balloon will close</param>
        private void ShowBalloon(BalloonPopupViewModel balloon, int closeAfterTimeout)
        {
            // Start UI-thread
            if (Application.Current.Dispatcher.CheckAccess())
            {
                // The view model is recorded before showing so ShowLastBalloon can reuse it. A
                // fresh BalloonPopup control is created on every call and bound through
                // DataContext.
                this.balloonPopup = balloon;
                Sollenix.Tray.BalloonPopup popup = new Sollenix.Tray.BalloonPopup();
                popup.DataContext = balloon;
                this.taskbarIcon.ShowCustomBalloon(popup, PopupAnimation.Slide, closeAfterTimeout);
            }
            else
            {
                // From a non-UI thread the call is queued with BeginInvoke and re-enters this
                // method on the dispatcher. The caller returns before the balloon is shown, and
                // balloonPopup is updated only then.
                Application.Current.Dispatcher.BeginInvoke(new Action<BalloonPopupViewModel, int>(this.ShowBalloon), balloon, closeAfterTimeout);
            }
        }

        /// <summary>
        /// Shows list balloon or keeps the already opened one
        /// </summary>
        /// <param name="balloon">Balloon to show</param>
        /// <param name="closeAfterTimeout">timeout after which balloon will close</param>
        private void ShowListBalloon(BalloonPopupViewModel balloon, int closeAfterTimeout)
        {
            // Start UI-thread
            if (Application.Current.Dispatcher.CheckAccess())
            {
                // The list view model becomes the last balloon, so ShowLastBalloon reshows the
                // whole collected list.
                this.balloonPopup = balloon;
                Sollenix.Tray.BalloonPopup popup = new Sollenix.Tray.BalloonPopup { DataContext = balloon };

                // The close timer is reset on every call before deciding whether to open a popup.
                // It uses BalloonCloseTimeout rather than closeAfterTimeout.
                this.taskbarIcon.ResetBalloonCloseTimer(BalloonCloseTimeout);

                // A new popup is shown only when there is no custom balloon or it is closed.
                // Otherwise the popup built above is discarded and nothing new is shown.
                // HasSelectorText is cleared only when the popup is freshly opened.
                if (this.taskbarIcon.CustomBalloon == null || !this.taskbarIcon.CustomBalloon.IsOpen)
                {
                    balloon.HasSelectorText = false;
                    this.taskbarIcon.ShowCustomBalloon(popup, PopupAnimation.Slide, closeAfterTimeout);
                }
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action<BalloonPopupViewModel, int>(this.ShowListBalloon), balloon, closeAfterTimeout);
            }
        }

        /// <summary>
        /// Shows and activates main window
        /// </summary>
        private static void ShowMainWindow()
        {
            // Calls Show, then Activate, then restores WindowState to Normal. This way a hidden or
            // minimized main window ends up visible and focused.
            Application.Current.MainWindow.Show();
            Application.Current.MainWindow.Activate();
            Application.Current.MainWindow.WindowState = WindowState.Normal;
        }

        /// <summary>
        /// Starts Buy or Renew License wizard
        /// </summary>
        /// <param name="applicationInfoUI">License info as <see cref="LicenseInfoUI"/></param>
        private static bool BuyLicenseCommand(object applicationInfoUI)
        {
            // The parameter is untyped. Anything that is not a LicenseInfoUI is ignored, and the
            // method still returns true.
            var licenseInfoUI = applicationInfoUI as LicenseInfoUI;

            if (licenseInfoUI != null)
            {
                // With license info, it opens LicenseUrl in the browser first and then switches
                // the application to LicenseViewName.
                App.OpenBrowser(licenseInfoUI.LicenseUrl);
                App.ShowView(LicenseViewName);
            }

            return true;
        }

        /// <summary>
        /// Builds popup that notifies user about unsafe request, that should be blocked, but was ignored by Filter Response Parameters
        /// </summary>
        /// <param name="requestProceedEventArgs">Intercepted request</param>
        private BalloonPopupViewModel BuildUnsafeRequestBlockedBalloon(RequestProcessedEventArgs requestProceedEventArgs)
        {
            // The notification format receives Environment.NewLine, the shortened URL and the
            // readable name of the fired safebrowsing filter, as arguments 0, 1 and 2.
            StringBuilder popupMessageBuilder = new StringBuilder();
            // The http prefix is removed, and the URL is then limited by CutToMaximumLength with
            // 27 for the notification text only. The "More info" button still uses the full
            // RequestUrl.
            string requestUrl = StringUtils.CutToMaximumLength(StringUtils.CutHttpPrefix(requestProceedEventArgs.RequestUrl), 27, String.Empty);

            // Text of balloon notification
            popupMessageBuilder.AppendFormat(
                Resources.UnsafeRequestBlocked_Notification,
                Environment.NewLine,
                requestUrl,
                Utils.ConvertSafebrowsingFilterNameToString(requestProceedEventArgs.FiredSafebrowsingFilterName)
            );

            BalloonPopupCommand moreInfoButton = new BalloonPopupCommand
            {
                CommandName = Resources.UnsafeRequest_GoToMoreInfo,
                CommandParameter = requestProceedEventArgs,
                CommandAction = e =>
                    {
                        // A direct cast is used, so the parameter must be the
                        // RequestProcessedEventArgs set as CommandParameter. Only the host is
                        // appended to UnsafeRequestDetailsUrl.
                        var requestArgs = (RequestProcessedEventArgs)e;
                        String host = UrlUtils.GetHost(requestArgs.RequestUrl);
                        string queryUrl = String.Concat(Resources.UnsafeRequestDetailsUrl, host);
                        App.OpenBrowser(queryUrl);
                        return true;
                    },
                IsHyperLink = true
            };

            BalloonPopupCommand ignoreButton = new BalloonPopupCommand
            {
                CommandAction = e =>
                {
                    // A hidden, zero-sized, topmost window placed at Top -500 is shown only to
                    // serve as the owner passed to MessageBox.Show. It is closed right after the
                    // user answers.
                    Window dialog = new Window();
                    dialog.Top = -500;
                    dialog.Width = 0;
                    dialog.Height = 0;
                    dialog.Visibility = Visibility.Hidden;
                    dialog.Topmost = true;
                    dialog.Show();

                    MessageBoxResult result = MessageBox.Show(
                        dialog,
                        Resources.UnsafeRequestIgnoreMessageText,
                        Resources.UnsafeRequestIgnoreMessageCaption,
                        System.Windows.MessageBoxButton.YesNo,
                        System.Windows.MessageBoxImage.Exclamation);

                    dialog.Close();

                    // Only a Yes answer turns off NeedToShowUnsafeRequestBlocked. No leaves the
                    // setting alone, and both answers return true.
                    if (result == MessageBoxResult.Yes)
                    {
                        var antiphishingConfiguration = (AntiphishingConfigurationUI)ServiceController.Instance.ConfigurationController.AntiphishingConfiguration;
                        antiphishingConfiguration.NeedToShowUnsafeRequestBlocked = false;
                    }

                    return true;
                },
                CommandName = Resources.UnsafeRequest_Ignore,
                IsHyperLink = true,
                IsUnimportantly = true
            };

            // HasSelectorText starts true on each entry, with an Error icon and red notification
            // text. ShowListBalloon and ShowLastBalloon clear the selector flag on the list
            // balloon when they open it.
            return new BalloonPopupViewModel
            {
                Caption = Resources.UnsafeRequestBlock_Caption,
                Message = Resources.UnsafeRequestBlocked_Message,
                Icon = BalloonIcon.Error,
                NotificationText = popupMessageBuilder.ToString(),
                IsNotificationColorRed = true,
                HasSelectorText = true,
                PopupCommands = new List<BalloonPopupCommand>
                {
                    moreInfoButton,
                    ignoreButton
                }
            };
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// Timeout after which balloon popup closes
        /// </summary>
        private const int BalloonCloseTimeout = 15000;

        /// <summary>
        /// View shown after the license page is opened
        /// </summary>
        private const string LicenseViewName = "LicenseView";

        /// <summary>
        /// View shown by the license activation button
        /// </summary>
        private const string LicenseActivationViewName = "LicenseActivationView";

        /// <summary>
        /// Menu item opened after installation
        /// </summary>
        private const string InstallSuccessMenuKey = "InstallSuccessMenu";

        /// <summary>
        /// Url with details about a conflicting application
        /// </summary>
        private const string AppConflictInfoUrl = "https://conflicts.example/?hash=";

        /// <summary>
        /// Url
        /// </summary>
        private readonly string safeBrowsingPhishingUrl;
        
        /// <summary>
        /// Taskbar icon
        /// </summary>
        private readonly Sollenix.TaskbarIcon.TaskbarIcon taskbarIcon;

        /// <summary>
        /// Current balloon popup
        /// </summary>
        private BalloonPopupViewModel balloonPopup;

        /// <summary>
        /// Current list balloon popup
        /// </summary>
        private ListBalloonPopupViewModel listBalloon;

        /// <summary>
        /// Shared by all instances and replaced by each constructor call. Button lambdas read it
        /// when clicked and skip navigation while it is null.
        /// </summary>
        private static MainWindowViewModel viewModel = null;

        #endregion
    }
}
