/*
 * Backs the protection screen by exposing commands that flip flags on the shared protection status
 * object, open settings dialogs and send site feedback. Its read-only properties are recomputed
 * from the service controllers on every get and hold no state of their own. The view model
 * therefore raises PropertyChanged by name whenever a toggle, a controller event or a timer tick
 * may have changed a computed value. Initialize hooks the status, license and
 * parental-control-user events and starts the timer, while OnConnected and OnDisconnected add and
 * remove the filter subscription handler as a pair. The two report commands run asynchronously and
 * reach the text box only through the application dispatcher.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sollenix.Command;
using Sollenix.Config;
using Sollenix.Config.Configuration;
using Sollenix.Controls;
using Sollenix.Model;
using Sollenix.UI;
using Sollenix.UI.Controllers;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.ViewModel.InnerDialogs;
using Sollenix.ViewModel.Windows;
using Sollenix.Commons.Lang;
using Sollenix.Domain.Configuration;
using Sollenix.Domain.ParentalControl;
using Sollenix.UI.Controllers.Interfaces;

namespace Sollenix.ViewModel
{
    public sealed class ProtectionViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Used to navigate the main menu and handed to the parental control settings dialog.
        /// </summary>
        private readonly MainWindowViewModel _mainWindowViewModel;
        /// <summary>
        /// Started by Initialize; _timer_Tick raises the same notifications as a filter
        /// subscription update, so the relative "last checked" text can advance between updates.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer _timer;
        private ICommand _addToExceptionsCommand;
        private ICommand _setUpUsersCommand;
        private ICommand _setUpParentalControlCommand;
        private ICommand _sendAdsReportCommand;
        private ICommand _sendPhishingReportCommand;
        private ICommand _switchAdsFilterStatusCommand;
        private ICommand _switchSitesFilterStatusCommand;
        private ICommand _switchProtectionStatusCommand;
        private ICommand _switchParentalControlStatusCommand;
        private ICommand _setupAdFiltersCommand;
        private ICommand _setupBrowsingFiltersCommand;
        private ICommand _upgradeLicenseKeyCommand;
        private ICommand _switchParentalControlStatusTemporaryCommand;

        #endregion

        #region Constructors
        #endregion

        #region Commands

        /// <summary>
        /// Each command property builds its command on the first get and caches it in its backing
        /// field, so every later get returns the same instance.
        /// </summary>
        public ICommand UpgradeLicenseKeyCommand
        {
            get { return _upgradeLicenseKeyCommand ?? (_upgradeLicenseKeyCommand = new DelegateCommand(UpgradeLicense)); }
        }

        public ICommand SwitchProtectionStatusCommand
        {
            get
            {
                return _switchProtectionStatusCommand ?? (_switchProtectionStatusCommand = new DelegateCommand(SwitchProtectionStatus));
            }
        }

        public ICommand SwitchParentalControlStatusTemporaryCommand
        {
            get { return _switchParentalControlStatusTemporaryCommand ?? (_switchParentalControlStatusTemporaryCommand = new DelegateCommand(SwitchParentalControlStatusTemporary)); }
        }

        public ICommand SetupAdFiltersCommand
        {
            get { return _setupAdFiltersCommand ?? (_setupAdFiltersCommand = new DelegateCommand(SetUpAdFilters)); }
        }

        public ICommand SwitchAdsFilterStatusCommand
        {
            get { return _switchAdsFilterStatusCommand ?? (_switchAdsFilterStatusCommand = new DelegateCommand(SwitchAdsFilterStatus)); }
        }

        public ICommand SwitchSitesFilterStatusCommand
        {
            get { return _switchSitesFilterStatusCommand ?? (_switchSitesFilterStatusCommand = new DelegateCommand(SwitchSitesFilterStatus)); }
        }

        public ICommand SwitchParentalControlStatusCommand
        {
            get { return _switchParentalControlStatusCommand ?? (_switchParentalControlStatusCommand = new DelegateCommand(SwitchParentalControlStatus)); }
        }

        public ICommand SetUpUsersCommand
        {
            get { return _setUpUsersCommand ?? (_setUpUsersCommand = new DelegateCommand(SetUpUsers)); }
        }

        public ICommand SetUpParentalControlCommand
        {
            get { return _setUpParentalControlCommand ?? (_setUpParentalControlCommand = new DelegateCommand(SetUpParentalControl)); }
        }

        public ICommand AddToExceptionsCommand
        {
            // The command parameter is expected to be the FocusableTextBox, because
            // AddToExceptions casts it directly.
            get { return _addToExceptionsCommand ?? (_addToExceptionsCommand = new DelegateCommand<FocusableTextBox>(AddToExceptions)); }
        }

        public ICommand SendAdsReportCommand
        {
            // The culture of the thread that first reads this property is passed to the command;
            // the handler itself marshals every text box read and write through the dispatcher.
            get { return _sendAdsReportCommand ?? (_sendAdsReportCommand = new AsyncDelegateCommand<FocusableTextBox>(SendAdsReport, null, null, null, Thread.CurrentThread.CurrentCulture)); }
        }

        public ICommand SendPhishingReportCommand
        {
            get { return _sendPhishingReportCommand ?? (_sendPhishingReportCommand = new AsyncDelegateCommand<FocusableTextBox>(SendPhishingReport, null, null, null, Thread.CurrentThread.CurrentCulture)); }
        }

        public ICommand SetupBrowsingFiltersCommand
        {
            get { return _setupBrowsingFiltersCommand ?? (_setupBrowsingFiltersCommand = new DelegateCommand(SetupBrowsingFiltersCommandExecute)); }
        }

        /// <summary>
        /// Shows SetupBrowsingFilters window.
        /// </summary>
        void SetupBrowsingFiltersCommandExecute()
        {
            // The using block disposes the dialog view model once ShowInnerDialogView returns.
            using (var setupBrowsingFiltersDialogViewModel = new AntiphishingSettingsDialogViewModel()) {
                App.ShowInnerDialogView(setupBrowsingFiltersDialogViewModel, true);
            }

        }

        void SetUpUsers()
        {
            // Navigation is by the string key "SetUpUsers", which must match a page name the menu
            // knows.
            _mainWindowViewModel.Menu.Navigate("SetUpUsers");
        }

        void SetUpParentalControl()
        {
            using (var view = new ParentalControlSettingsDialogViewModel(_mainWindowViewModel))
            {
                App.ShowInnerDialogView(view, true);
            }

        }

        void SetUpAdFilters()
        {
            // Opens the ad filter (antibanner) settings dialog; the local name is the same as in
            // the browsing filters handler.
            using (var setupBrowsingFiltersDialogViewModel = new AntibannerSettingsDialogViewModel()) {
                App.ShowInnerDialogView(setupBrowsingFiltersDialogViewModel, true);
            }
        }

        /// <summary>
        /// PowerButtonWidth and PowerButtonContent both read IsEnabled, so both are raised here.
        /// The tooltip refreshes only through Instance_PropertyChanged, when the status object
        /// reports "State".
        /// </summary>
        void SwitchProtectionStatus()
        {
            ProtectionStatus.IsEnabled = !ProtectionStatus.IsEnabled;
            OnPropertyChanged("PowerButtonWidth");
            OnPropertyChanged("PowerButtonContent");
        }

        /// <summary>
        /// PowerButtonContent depends on each feature flag as well as the master switch, so
        /// toggling any of them must raise it.
        /// </summary>
        void SwitchAdsFilterStatus()
        {
            ProtectionStatus.IsAntibannerEnabled = !ProtectionStatus.IsAntibannerEnabled;
            OnPropertyChanged("PowerButtonContent");
        }

        void SwitchSitesFilterStatus()
        {
            ProtectionStatus.IsAntiphishingEnabled = !ProtectionStatus.IsAntiphishingEnabled;
            OnPropertyChanged("PowerButtonContent");
        }

        /// <summary>
        /// Turning parental control on does not always set the flag: EnableParentalControl may open
        /// the setup dialog instead and leave the flag false.
        /// </summary>
        void SwitchParentalControlStatus()
        {
            if (!ProtectionStatus.IsParentalControlEnabled)
            {
                EnableParentalControl();
                OnPropertyChanged("PowerButtonContent");
            }
            else
            {
                DisableParentalControl();
            }
        }

        void EnableParentalControl()
        {
            // With a password set, the flag becomes true and the method returns without raising a
            // notification itself; the callers raise PowerButtonContent afterwards. Without a
            // password, the setup dialog is shown and the flag is left unchanged.
            if (ServiceController.Instance.AccessController.IsPasswordSet)
            {
                ProtectionStatus.IsParentalControlEnabled = true;
                return;
            }

            SetUpParentalControl();
            OnPropertyChanged("PowerButtonContent");
        }

        void DisableParentalControl()
        {
            ProtectionStatus.IsParentalControlEnabled = false;
            OnPropertyChanged("PowerButtonContent");
        }

        /// <summary>
        /// Switches the parental control status temporary.
        /// </summary>
        void SwitchParentalControlStatusTemporary()
        {
            // Unlike SwitchParentalControlStatus, this first asks the protection controller for a
            // temporary enable and then follows the same password check, so the temporary call is
            // made even when no password exists yet.
            if (!ProtectionStatus.IsParentalControlEnabled)
            {
                ServiceController.Instance.ProtectionController.EnableParentalControlTemporary();
                EnableParentalControl();
                OnPropertyChanged("PowerButtonContent");
            }
            else
            {
                DisableParentalControl();
            }
        }

        void UpgradeLicense()
        {
            // LicenseInfo is cast to LicenseInfoUI to reach UpgradeUrl; the cast throws if the
            // controller returns another type.
            App.OpenBrowser(((LicenseInfoUI)ServiceController.Instance.ApplicationController.LicenseInfo).UpgradeUrl);
        }
        #endregion
        #region Methods

        /// <summary>
        /// Sends only the host of the entered address as phishing feedback, and returns null to fit
        /// the async command's delegate.
        /// </summary>
        static object SendPhishingReport(object param)
        {
            string url = null;
            var textbox = (FocusableTextBox)param;
            string text = null;

            // The text box belongs to the UI thread, so its text is copied through
            // Dispatcher.Invoke before any parsing.
            Action readText = () => text = textbox.Text;
            Application.Current.Dispatcher.Invoke(readText);

            try
            {
                if (!text.Contains(Uri.SchemeDelimiter))
                {
                    text = Uri.UriSchemeHttp + Uri.SchemeDelimiter + text;
                }
                var uri = new Uri(text);
                url = uri.Host;
            }
            catch (Exception ex)
            {
                // On any parse failure the text box is left as entered, and the user sees an error
                // balloon instead of the sent message.
                Logger.Warn("Failed to add url to black list: {0}", StringUtils.FormatException(ex));
                App.ShowWarningBalloon(Sollenix.UI.Properties.Resources.FeedbackMessageError_Caption, Sollenix.UI.Properties.Resources.FeedbackMessageError_Message);
                return null;
            }
            ServiceController.Instance.ApplicationController.SendPhishingFeedback(url);
            // Restores the placeholder text and colour on the UI thread, but only after the
            // feedback call has returned.
            Action resetText = () => {
                   textbox.Text = textbox.UnfocusedText;
                   textbox.Foreground = textbox.UnfocusedForeground;
            };
            Application.Current.Dispatcher.Invoke(resetText);
            App.ShowInfoBalloon(UI.Properties.Resources.FeedbackMessage_Caption, UI.Properties.Resources.FeedbackMessage_Message);

            return null;
        }

        /// <summary>
        /// Unlike the phishing report, this validates with ValidationUtils.IsValidUrl and sends the
        /// whole entered text, not just its host.
        /// </summary>
        static object SendAdsReport(object param)
        {
            var textBox = (FocusableTextBox)param;
            string text = null;

            Action readText = () => text = textBox.Text;
            Application.Current.Dispatcher.Invoke(readText);

            if (ValidationUtils.IsValidUrl(text))
            {
                ServiceController.Instance.ApplicationController.SendSiteWithAdsFeedback(text);
                Action resetText = () => {
                       textBox.Text = textBox.UnfocusedText;
                       textBox.Foreground = textBox.UnfocusedForeground;
                };
                // The text box is reset only on success; invalid input stays in the box next to
                // the warning balloon.
                Application.Current.Dispatcher.Invoke(resetText);
                App.ShowInfoBalloon(UI.Properties.Resources.FeedbackMessage_Caption, UI.Properties.Resources.FeedbackMessage_Message);
            }
            else
            {
                App.ShowWarningBalloon(UI.Properties.Resources.FeedbackMessageError_Caption, UI.Properties.Resources.FeedbackMessageError_Message);
            }

            return null;
        }

        /// <summary>
        /// Runs synchronously as a plain DelegateCommand, so it touches the text box directly. The
        /// controller's return value, empty or not, decides which balloon is shown, and the text
        /// box is reset in both cases.
        /// </summary>
        static void AddToExceptions(object param)
        {
            var textBox = (FocusableTextBox)param;

            string website = ServiceController.Instance.AntibannerController.AddWebSiteToExceptions(textBox.Text);
            if (!String.IsNullOrEmpty(website))
            {
                // The success message is formatted with the website string the controller
                // returned, not with the raw text the user typed.
                App.ShowInfoBalloon(UI.Properties.Resources.AddToExceptions_SuccessCaption, string.Format(UI.Properties.Resources.AddToExceptions_SuccessMessage, website));
            }
            else
            {
                App.ShowWarningBalloon(UI.Properties.Resources.AddToExceptions_WrongUrlCaption, UI.Properties.Resources.AddToExceptions_WrongUrlMessage);
            }

            textBox.Text = textBox.UnfocusedText;
            textBox.Foreground = textBox.UnfocusedForeground;
        }


        /// <summary>
        /// Paired with OnDisconnected below, which removes the same handler.
        /// </summary>
        protected override void OnConnected()
        {
            ServiceController.Instance.AntibannerController.FilterSubscriptionUpdated += OnFilterSubscriptionUpdated;
        }

        protected override void OnDisconnected()
        {
            ServiceController.Instance.AntibannerController.FilterSubscriptionUpdated -= OnFilterSubscriptionUpdated;
        }

        protected override void Initialize()
        {
            // Status changes are filtered in Instance_PropertyChanged, so only "State" changes
            // reach the bound properties.
            ProtectionStatus.PropertyChanged += Instance_PropertyChanged;
            ((AbstractNotifyPropertyChanged)ServiceController.Instance.ApplicationController.LicenseInfo).PropertyChanged += LicenseInfo_PropertyChanged;
            // Both user-description properties are computed from the current Windows user list, so
            // both are raised whenever the parental control user changes.
            ServiceController.Instance.ConfigurationController.ParentalControlUserChanged += (sender, args) => {
                                                                                            OnPropertyChanged("ProtectingUsersDescription");
                                                                                            OnPropertyChanged("ProtectingUserEnumerationDescription");
                                                                                        };
            _timer.Start();
        }

        /// <summary>
        /// Raises the two properties computed from the license info whenever any of its properties
        /// change.
        /// </summary>
        void LicenseInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("IsParentalControlAvailable");
            OnPropertyChanged("IsPossibleUpgradeLicense");
        }

        /// <summary>
        /// A subscription update can change both the newest check time and the filter that owns it.
        /// </summary>
        void OnFilterSubscriptionUpdated()
        {
            OnPropertyChanged("LastCheckTimeText");
            OnPropertyChanged("LastCheckedFilter");
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            OnPropertyChanged("LastCheckTimeText");
            OnPropertyChanged("LastCheckedFilter");
        }

        /// <summary>
        /// Any property name other than "State" is ignored, so a change reported under another name
        /// leaves these four bound values stale.
        /// </summary>
        void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "State")
            {
                return;
            }
            OnPropertyChanged("PowerButtonContent");
            OnPropertyChanged("PowerButtonToolTip");
            OnPropertyChanged("AntibannerButtonContent");
            OnPropertyChanged("GeneralStatistics");
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Gets the is ParentalControl available.
        /// </summary>
        /// <value>The is ParentalControl available.</value>
        public bool IsParentalControlAvailable
        {
            // A trial license always allows parental control. Otherwise an empty application key
            // denies it, while a Family or Unknown license type allows it and any other type
            // denies it.
            get
            {
                var info = (LicenseInfoUI)ServiceController.Instance.ApplicationController.LicenseInfo;
                if (info.Status == Domain.State.LicenseStatus.Trial)
                    return true;

                if (String.IsNullOrEmpty(info.ApplicationKey))
                    return false;

                switch (info.LicenseType)
                {
                    case Domain.State.LicenseType.Family:
                        return true;
                    default:
                        return info.LicenseType == Domain.State.LicenseType.Unknown;
                }
            }
        }

        /// <summary>
        /// Gets the is possible upgrade license.
        /// </summary>
        /// <value>The is possible upgrade license.</value>
        public bool IsPossibleUpgradeLicense
        {
            get
            {
                var licenseInfo = (LicenseInfoUI)ServiceController.Instance.ApplicationController.LicenseInfo;
                // Upgrading needs a non-empty application key; ParentalControlUtils then decides
                // from the key and the license type.
                return !String.IsNullOrEmpty(licenseInfo.ApplicationKey) && ParentalControlUtils.IsLicensTypeUpgradable(licenseInfo.ApplicationKey, licenseInfo.LicenseType);
            }
        }

        /// <summary>
        /// Gets the power button content.
        /// </summary>
        /// <value>The power button content.</value>
        public string PowerButtonContent
        {
            get
            {
                // Shows the enabled text only when the master switch is on and at least one
                // feature is on. For example, IsEnabled true with all three features off shows the
                // disabled text.
                if ((ProtectionStatus.IsAntibannerEnabled || ProtectionStatus.IsAntiphishingEnabled || ProtectionStatus.IsParentalControlEnabled) && ProtectionStatus.IsEnabled)
                {
                    return UI.Properties.Resources.PowerButtonProtectionEnabledContent;
                }
                else
                {
                    return UI.Properties.Resources.PowerButtonProtectionDisabledContent;
                }
            }
        }

        public string AntibannerButtonContent
        {
            get
            {
                // The label names the action, not the state: when ad filtering is off, it offers
                // to switch it on.
                return !ProtectionStatus.IsAntibannerEnabled ? UI.Properties.Resources.ProtectionGeneralAntibanerSwitchOn :
                    UI.Properties.Resources.ProtectionGeneralAntibanerSwitchOff;
            }
        }

        /// <summary>
        /// Gets the power button tool tip.
        /// </summary>
        /// <value>The power button tool tip.</value>
        public string PowerButtonToolTip
        {
            get
            {
                return !ProtectionStatus.IsEnabled ? 
                    UI.Properties.Resources.PowerButtonProtectionDisabledToolTip : UI.Properties.Resources.PowerButtonProtectionEnabledToolTip;
            }
        }

        /// <summary>
        /// Gets the protecting users description.
        /// </summary>
        /// <value>The protecting users description.</value>
        public string ProtectingUsersDescription 
        {
            get
            {
                ObservableCollection<WindowsUserUi> users = ServiceController.Instance.ConfigurationController.WindowsUsers;
                // Users whose Status is true count as protected.
                var usersList = users.Where(e => e.Status).ToList();
                int usesCount = usersList.Count();
                // This also holds for an empty user list, since 0 equals 0, so no users at all
                // reads as "all users protected".
                if (users.Count() == usesCount)
                    return UI.Properties.Resources.ProtectionParentalControlProtectAllUsers;

                var description = new StringBuilder();
                if (usesCount == 0)
                    return description.Append(" " + UI.Properties.Resources.ProtectionGeneralParentalControlNoUserProtected).ToString();

                // For example, 2 of 3 users protected gives the protecting text, then "2", then
                // the plural users resource, then ".". Any spacing comes from the resource
                // strings.
                description.Append(UI.Properties.Resources.ProtectionParentalControlProtecting);
                description.Append(usesCount);
                description.Append(usesCount == 1 ? UI.Properties.Resources.ProtectionParentalControlUser : UI.Properties.Resources.ProtectionParentalControlUsers);
                description.Append(".");

                return description.ToString();
            }
        }

        /// <summary>
        /// Gets the protecting user enumeration description.
        /// </summary>
        /// <value>The protecting user enumeration description.</value>
        public string ProtectingUserEnumerationDescription
        {
            get
            {
                ObservableCollection<WindowsUserUi> users = ServiceController.Instance.ConfigurationController.WindowsUsers;
                var usersList = users.Where(e => e.Status).ToList();
                // Returns empty when every user is protected, including when there are no users.
                // When none are protected, Join over the empty selection also gives an empty
                // string.
                if (usersList.Count() == users.Count())
                    return string.Empty;

                return string.Join(UI.Properties.Resources.ProtectionParentalControlUsersNamesListDelimiter, usersList.Select(e => e.DisplayName));
            }
        }

        public override string DisplayName
        {
            get { return "ProtectionViewModel"; }
        }

        /// <summary>
        /// Gets the text of last check time property.
        /// </summary>
        /// <value>The last check time text.</value>
        public string LastCheckTimeText
        {
            get
            {
                // The filter's Version is compared to the localized "not loaded" text, which
                // serves as its marker for a filter base that has not been loaded.
                if (LastCheckedFilter.Version == UI.Properties.Resources.ProtectionGeneralFiltrerBaseNotLoad)
                    return UI.Properties.Resources.ProtectionGeneralFiltrerBaseNotLoad;

                var now = DateTime.Now;
                var days = now.Subtract(LastCheckTime);

                // An elapsed time over 1000 days is shown as "not loaded" instead of as a time
                // span.
                if (days.TotalDays > 1000)
                    return UI.Properties.Resources.ProtectionGeneralFiltrerBaseNotLoad;

                // LastCheckTime is read again here, which re-scans the filter list; the value
                // shown is the time elapsed since the newest check.
                return String.Format(UI.Properties.Resources.ProtectionGeneralUpdateStrFormat, UI.Utils.FormatTime(DateTime.Now.Subtract(LastCheckTime)));
            }
        }

        /// <summary>
        /// Gets the last checked filter.
        /// </summary>
        /// <value>The last checked filter.</value>
        public AntibannerFilterUI LastCheckedFilter
        {
            get
            {
                // Returns the first filter whose check time equals the maximum; when several
                // filters share that time, the earliest in the list wins. An empty filter list
                // makes Max throw InvalidOperationException.
                var filter = ServiceController.Instance.ProtectionController.AntibannerFilters.First((e) => e.LastCheckTime == LastCheckTime);
                return filter;
            }
        }

        /// <summary>
        /// Gets the last check time.
        /// </summary>
        /// <value>The last check time.</value>
        public DateTime LastCheckTime
        {
            get
            {
                // Computed on every get as the latest LastCheckTime across all antibanner filters.
                var time = ServiceController.Instance.ProtectionController.AntibannerFilters.Max((e) => e.LastCheckTime);
                return time;
            }
        }

        /// <summary>
        /// Gets the width of the power button.
        /// </summary>
        /// <value>The width of the power button.</value>
        public double PowerButtonWidth
        {
            get
            {
                // The width is stored as a resource string and parsed with the current culture, so
                // its format must match that culture's number style.
                return double.Parse(ServiceController.Instance.ProtectionController.ProtectionStatus.IsEnabled ? UI.Properties.Resources.PowerButtonWidthEnabled : UI.Properties.Resources.PowerButtonWidthDisabled);
            }
        }

        /// <summary>
        /// Gets the protection status.
        /// </summary>
        /// <value>The protection status.</value>
        public ProtectionStatusUI ProtectionStatus
        {
            get {
                // Not cached: every access returns the controller's current status object, the
                // same one Initialize subscribed to.
                return ServiceController.Instance.ProtectionController.ProtectionStatus;
            }
        }

        /// <summary>
        /// Gets the general statistics.
        /// </summary>
        /// <value>The general statistics.</value>
        public StatisticsSummaryUI GeneralStatistics
        {
            // Raised together with the power button properties whenever the protection status
            // reports a "State" change.
            get { return ServiceController.Instance.StatisticsController.StatisticsSummary; }
        }

        #endregion
    }
}
