/*
 * Drives the sequence of pages shown while the application starts, keeping the active page in a
 * list and moving forward or back by matching display names. Stepping past either end, failing to
 * find the active page or any navigation error ends the sequence. On the UI thread, closing shows
 * a progress view once and then starts a background delegate. That delegate saves every page,
 * switches to the main window through the dispatcher, and opens a browser address built from
 * license, version and running-antivirus data.
 */
using Sollenix.Commons.App;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Windows;
using Sollenix.UI.Controllers;
using Sollenix.UI.Controllers.Interfaces;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.ViewModel.ChangelogNotification;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;

namespace Sollenix.ViewModel.InnerDialogs
{
    /// <summary>
    /// The main view model for application initialization pages switching
    /// </summary>
    public class AppInitDialogViewModel : ViewModelBase
    {
        #region Concreate properties

        /// <summary>
        /// Contains all views used in application launch procedures
        /// </summary>
        private readonly List<AppInitViewModelBase> _menuItems;

        /// <summary>
        /// Main window view model that hosts this dialog
        /// </summary>
        private readonly MainWindowViewModel _mainWindowViewModel;

        /// <summary>
        /// Contains active menu item
        /// </summary>
        private ViewModelBase _activeMenuItem;

        /// <summary>
        /// Defines whether the connection problems view have been opened
        /// </summary>
        private bool _isConnectionProblemsViewOpened;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets DisplayName value
        /// </summary>
        public override string DisplayName
        {
            get { return "ActivationDialogView"; }
        }

        /// <summary>
        /// Gets or sets active menu item
        /// </summary>
        public ViewModelBase ActiveMenuItem
        {
            get { return _activeMenuItem; }
            // Only this class changes the active page, and navigation writes the field directly
            // instead of using this setter.
            private set
            {
                _activeMenuItem = value;
                // ReSharper disable once ExplicitCallerInfoArgument
                OnPropertyChanged("ActiveMenuItem");
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Goes to next page
        /// </summary>
        internal void GoToNextPage()
        {
            try
            {
                // Pages are matched by DisplayName, so when two pages share a name the first one
                // wins; a null active page throws here and is handled by the catch below.
                var index = _menuItems.FindIndex(e => e.DisplayName == ActiveMenuItem.DisplayName);
                if (index == -1)
                {
                    Logger.Error("GoToNextPage. Index == -1");
                    CloseDialog();
                    return;
                }

                // if last page then exit
                if (index >= _menuItems.Count - 1)
                {
                    Logger.Info("GoToNextPage. Last page, closing dialog");
                    CloseDialog();
                    return;
                }

                _activeMenuItem = _menuItems[++index];

                // Update value
                OnPropertyChanged(string.Empty);
            }
            catch (Exception e)
            {
                Logger.Error("GoToNextPage. Exception: {0}", e);
                // Errors bypass CloseDialog and just detach the dialog from the main window, so no
                // pages are saved on this path.
                _mainWindowViewModel.InnerDialogViewModel = null;
            }
        }

        /// <summary>
        /// Goes to previous page
        /// </summary>
        internal void GoToPreviousPage()
        {
            try
            {
                var index = _menuItems.FindIndex(e => e.DisplayName == ActiveMenuItem.DisplayName);
                if (index == -1)
                {
                    Logger.Error("GoToPreviousPage. Index == -1");
                    CloseDialog();
                    return;
                }

                // if first page
                if (index == 0)
                {
                    Logger.Info("GoToPreviousPage. First page, closing dialog");
                    CloseDialog();
                    return;
                }

                index--;
                _activeMenuItem = _menuItems[index];

                // Update view
                OnPropertyChanged(string.Empty);
            }
            catch (Exception e)
            {
                Logger.Error("GoToPreviousPage. Exception: {0}", StringUtils.FormatException(e));
                _mainWindowViewModel.InnerDialogViewModel = null;
            }
        }

        /// <summary>
        /// Close this dialog
        /// </summary>
        internal void CloseDialog()
        {
            if (_isConnectionProblemsViewOpened)
            {
                return;
            }

            _isConnectionProblemsViewOpened = true;
            Logger.Info("CloseDialog");

            // The progress view is shown synchronously on the calling thread before the slow work
            // is handed off.
            App.ShowInnerDialogView(new ConnectionInProgressViewModel(), true);

            var disposeAction = new Action(() =>
            {
                try
                {
                    // Pages are saved from last to first; one page failing is logged and does not
                    // stop the remaining saves.
                    for (int i = _menuItems.Count - 1; i >= 0; i--)
                    {
                        try
                        {
                            _menuItems[i].SaveChanges();
                        }
                        catch (Exception e)
                        {
                            Logger.Error("CloseDialog: Failed to save changes on {0}, ex: {1}",
                                _menuItems[i].DisplayName, StringUtils.FormatException(e));

                        }
                    }

                    FirstRunIfNeeded();
                    PingServer();
                }
                catch (Exception e)
                {
                    Logger.Error("CloseDialog: Failed to close app initialization view: {0}", StringUtils.FormatException(e));
                }
            });

            // Asynchronous delegate invocation runs the action on a thread pool thread, so the
            // caller returns immediately and exceptions inside are only logged.
            disposeAction.BeginInvoke(null, null);
        }

        private void FirstRunIfNeeded()
        {
            // When called from the background close action, access is denied and the method
            // requeues itself on the UI thread; the queued call then takes the first branch.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                App.IsApplicationFirstRun = false;
                App.ShowView("MainWindowView");
            }
            else
            {
                // The dispatcher call is asynchronous, so PingServer may run before the main
                // window appears.
                Application.Current.Dispatcher.BeginInvoke((Action)FirstRunIfNeeded, new object[0]);
            }
        }

        /// <summary>
        /// Opens the thank-you page in the browser
        /// </summary>
        private void PingServer()
        {
            try
            {
                // Any failure here, including a missing license, is logged as a warning and
                // swallowed, so the background close action still completes.
                var applicationId = ServiceController.Instance.ApplicationController.LicenseInfo.ApplicationId;
                var antivirus = GetAntivirus();
                // A null antivirus value from GetAntivirus is formatted as empty text by
                // string.Format.
                var ticketThankyouPageUrl = string.Format(Resources.ApplicationThankyouPageUrlFormat, applicationId, ApplicationUtils.ProductVersion, antivirus);
                App.OpenBrowser(ticketThankyouPageUrl);
            }
            catch (Exception e)
            {
                Logger.Warn("Failed to report about server activatoin: {0}", StringUtils.FormatException(e));
            }
        }

        private string GetAntivirus()
        {
            try
            {
                var antivirusList = ProcessUtils.GetRunningAntivirusList();
                var antivirusText = new StringBuilder();

                foreach (var antivirus in antivirusList)
                {
                    // Each entry adds its abbreviation in brackets plus a space, so entries A and
                    // B give "[A] [B] ".
                    antivirusText.AppendFormat("[{0}] ", antivirus.AbbreviationForName);
                }

                if (antivirusText.Length != 0)
                {
                    // Drops the trailing space, turning "[A] [B] " into "[A] [B]"; an empty list
                    // returns an empty string.
                    antivirusText = antivirusText.Remove(antivirusText.Length - 1, 1);
                }
                return antivirusText.ToString();
            }
            catch (Exception e)
            {
                Logger.Error("Failed to get antivirus info: {0}", StringUtils.FormatException(e));
                // Returning null instead of throwing lets PingServer carry on without antivirus
                // data.
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Generates menu item collection
        /// </summary>
        /// <returns>AppInitViewModelBase list</returns>
        private List<AppInitViewModelBase> InitializeMenuItems()
        {
            // Each page receives this dialog so it can call back into the navigation and close
            // methods.
            var selectLanguageViewModel = new SelectLanguageViewModel(this);
            var activationWizardViewModel = new ActivationWizardViewModel(this);
            var additionalFiltersDialogViewModel = new AdditionalFiltersDialogViewModel(this);

            var result = new List<AppInitViewModelBase>();

            // Language selection comes first, then additional filters, with the activation wizard
            // last, so the wizard's next step closes the dialog.
            result.Add(selectLanguageViewModel);
            result.Add(additionalFiltersDialogViewModel);
            result.Add(activationWizardViewModel);

            return result;
        }
    }
}
