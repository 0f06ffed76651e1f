/*
 * Backs a settings page for userscripts. It exposes the service's installed-script collection and
 * two settings objects cast from the settings service, plus command properties that each build
 * their command on first read. Install opens an inner dialog. Edit and storage open a modal WPF
 * window sized like the main window. Reinstall, uninstall and reset run a service call inside a
 * progress dialog, and uninstall and reset first ask for confirmation in a message box. The
 * editWindow field is shared state: the open modal window is stored there with event handlers
 * attached, the Closed handler clears it, and OnDispose detaches the service PropertyChanged
 * handlers.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Sollenix;
using Sollenix.Command;
using Sollenix.UI;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.View.Dialogs;
using Sollenix.ViewModel;
using Sollenix.ViewModel.Dialogs;
using Settings = Sollenix.UI.Properties.Settings;

namespace UserscriptSettings
{
    /// <summary>
    /// Derives from SettingsModelBase, which supplies OnPropertyChanged and the OnDispose hook that
    /// this class overrides.
    /// </summary>
    internal class UserscriptSettingsViewModel : SettingsModelBase
    {
        //-----------------------------------------------------------------
        // Fields
        //-----------------------------------------------------------------
        #region

        private readonly IClientUserscriptService userscriptService;

        /// <summary>
        /// Source of both ProtectionSettingsUI and UserscriptSettingsUI; its PropertyChanged is
        /// unsubscribed in OnDispose.
        /// </summary>
        private readonly IClientSettingsService settingsService;

        /// <summary>
        /// Holds the modal edit window opened by EditUserscriptCommand or StorageUserscriptCommand,
        /// and is null when none is open. The window handlers read this field rather than their
        /// sender, so it must point at the window that raised the event.
        /// </summary>
        private Window editWindow;

        /// <summary>
        /// Each command field stays null until its property is first read; after that the same
        /// command instance is returned on every read.
        /// </summary>
        private object addUserscriptCommand;

        private object editUserscriptCommand;

        private object reinstallUserscriptCommand;

        private object uninstallUserscriptCommand;

        private object resetUserscriptsToDefaultsCommand;

        private object storageUserscriptCommand;

        #endregion

        //-----------------------------------------------------------------
        // Properties
        //-----------------------------------------------------------------

        #region UserscriptSettings
        public ObservableCollection<UserscriptUI> InstalledUserscriptList => this.userscriptService.Userscripts;
        #endregion

        #region ProtectionSettingsUI

        /// <summary>
        /// The explicit cast throws InvalidCastException if the service returns an object of
        /// another type.
        /// </summary>
        public ProtectionSettingsUI ProtectionSettingsUI => (ProtectionSettingsUI)this.settingsService.ProtectionSettingsUI;
        #endregion

        #region UserscriptSettingsUI

        /// <summary>
        /// Same cast rule as ProtectionSettingsUI: a mismatched type throws when the property is
        /// read, for example by a binding.
        /// </summary>
        public UserscriptSettingsUI UserscriptSettingsUI => (UserscriptSettingsUI)this.settingsService.UserscriptSettingsUI;
        #endregion

        public override string DisplayName
        {
            // A fixed string returned as-is, with no resource lookup.
            get { return "SettingsExtensions"; }
        }

        #region Commands

        public ICommand AddUserscriptCommand
        {
            get
            {
                // The ?? assignment builds the DelegateCommand only on the first get and stores
                // it, so bindings always receive the same command object.
                return (ICommand)(this.addUserscriptCommand ?? (this.addUserscriptCommand = new DelegateCommand(() =>
                {
                    var аddUserscriptDialog = new UserscriptInstallDialogViewModel(this, null, this.userscriptService);
                    // Passes this view model and the service so the install dialog can work with
                    // the same userscript collection shown here.
                    Sollenix.App.ShowInnerDialogView(аddUserscriptDialog, true);
                })));
            }
        }

        public ICommand EditUserscriptCommand
        {
            get
            {
                // Receives the bound UserscriptUI as its parameter. userscriptObj.Name is read for
                // the title, so a null parameter throws, and the catch below logs it.
                return (ICommand)(this.editUserscriptCommand ?? (this.editUserscriptCommand = new ICommand<UserscriptUI>(userscriptObj =>
                {
                    try
                    {
                        var dialog = new UserscriptEditDialog();
                        var viewModel = new UserscriptEditCodeDialogViewModel(this, null, userscriptObj, this.userscriptService);
                        var window = new Window();
                        window.Content = dialog;
                        window.DataContext = viewModel;
                        //Set size to fresh sollenix dialog window
                        window.MinHeight = Application.Current.MainWindow.Height;
                        window.MinWidth = Application.Current.MainWindow.Width;
                        window.Height = Application.Current.MainWindow.Height;
                        window.Width = Application.Current.MainWindow.Width;
                        window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        // Making the main window the owner keeps this modal window tied to it,
                        // while CenterScreen centres it on the screen rather than over the owner.
                        window.Owner = (Window)Application.Current.MainWindow;
                        window.Title = userscriptObj.Name;
                        // Stored before the handlers are attached so that
                        // OnEditWindowSourceInitialized, which runs during ShowDialog, finds the
                        // window in the field.
                        this.editWindow = window;
                        // SourceInitialized fires once the native window handle exists; Closed
                        // later detaches it and clears editWindow.
                        this.editWindow.SourceInitialized += this.OnEditWindowSourceInitialized;
                        this.editWindow.Closed += this.OnEditWindowClosed;
                        viewModel.ParentWindow = this.editWindow;
                        // ShowDialog blocks this command until the window closes, so only one edit
                        // window from this view model is open at a time.
                        this.editWindow.ShowDialog();
                    }
                    catch (Exception ex)
                    {
                        // Any failure while building or showing the window, including from the
                        // edit view model, is logged rather than rethrown to the caller of the
                        // command.
                        Sollenix.Commons.Utils.Logger.Error("Error while editing userscriptObj: {0}", ex);
                    }
                })));
            }
        }

        public ICommand ReinstallUserscriptCommand
        {
            get
            {
                return (ICommand)(this.reinstallUserscriptCommand ?? (this.reinstallUserscriptCommand = new ICommand<UserscriptUI>(userscriptObj =>
                {
                    // Runs no confirmation first; the returned null only satisfies the
                    // Func<object> signature that ProgressDialogViewModel takes.
                    Func<object> reinstallAction = () =>
                    {
                        this.userscriptService.ReinstallUserscript(userscriptObj);
                        return null;
                    };

                    var progressDialog = new ProgressDialogViewModel(reinstallAction, this, null, width: 630, height: 435)
                    {
                        Title = Resources.ProgressDialogUserscripts,
                        
                        ProgressText = Resources.ProgressDialogReinstallingUserscripts,
                        InvokeButtonText = Resources.ProgressDialogReinstallUserscript,
                        SuccessText = Resources.ProgressDialogUserscriptsReinstalled,
                        SuccessAction = () => App.ShowInnerDialogView(null, true)
                    };

                    // The SuccessAction set above calls ShowInnerDialogView with null instead of a
                    // view model once the work succeeds.
                    App.ShowInnerDialogView(progressDialog, true);
                })));
            }
        }

        public ICommand UninstallUserscriptCommand
        {
            get
            {
                return (ICommand)(this.uninstallUserscriptCommand ?? (this.uninstallUserscriptCommand = new ICommand<UserscriptUI>(userscriptObj =>
                {
                    var message = Resources.UserscriptUninstallDialogDescription;
                    var messageBoxResult =
                        MessageBox.Show(Application.Current.MainWindow, message, Resources.UserscriptUninstallDialogTitle, MessageBoxButton.OKCancel, MessageBoxImage.Warning);

                    // Any result other than OK skips the removal. Closing an OKCancel box with its
                    // close button returns Cancel, so that also aborts.
                    if (messageBoxResult != MessageBoxResult.OK)
                    {
                        return;
                    }

                    // Captures userscriptObj, so the progress dialog removes exactly the script
                    // the command was invoked with.
                    Func<object> uninstallAction = () =>
                    {
                        this.userscriptService.RemoveUserscript(userscriptObj);
                        return null;
                    };

                    var progressDialog = new ProgressDialogViewModel(uninstallAction, this, null, width: 630, height: 435)
                    {
                        Title = Resources.ProgressDialogUserscripts,

                        ProgressText = Resources.ProgressDialogUninstallingUserscript,
                        InvokeButtonText = Resources.ProgressDialogUninstallUserscript,
                        SuccessText = Resources.ProgressDialogUserscriptUninstalled,
                        SuccessAction = () => App.ShowInnerDialogView(null, true)
                    };

                    App.ShowInnerDialogView(progressDialog, true);
                })));
            }
        }

        public ICommand ResetUserscriptsToDefaultsCommand
        {
            get
            {
                // Takes no parameter because the reset applies to all userscripts, unlike the
                // per-script commands above.
                return (ICommand)(this.resetUserscriptsToDefaultsCommand ?? (this.resetUserscriptsToDefaultsCommand = new DelegateCommand(() =>
                {
                    var message = Resources.UserscriptResetToDefaultsDialogDescription;
                    var windowTitle = Resources.UserscriptResetToDefaultsDialogTitle;
                    var messageBoxResult =
                        MessageBox.Show(Application.Current.MainWindow, message, windowTitle, MessageBoxButton.OKCancel, MessageBoxImage.Warning);

                    if (messageBoxResult != MessageBoxResult.OK)
                    {
                        return;
                    }

                    // The wrapped call is only made once the user confirms with OK.
                    Func<object> resetAction = () =>
                    {
                        try
                        {
                            this.userscriptService.ResetUserscriptsToDefaults();
                        }
                        catch
                        {
                            // Replaces whatever the service throws with an Exception carrying only
                            // the localized error text, so code that catches it from the action
                            // sees that message.
                            throw new Exception(Resources.ProgressDialogResettingUserscriptsToDefaultsError);
                        }
                        return null;
                    };

                    var progressDialog = new ProgressDialogViewModel(resetAction, this, null, width: 630, height: 435)
                    {
                        Title = Resources.ProgressDialogUserscripts,

                        ProgressText = Resources.ProgressDialogResettingUserscriptsToDefaults,
                        InvokeButtonText = Resources.ProgressDialogResetUserscriptsToDefaults,
                        SuccessText = Resources.ProgressDialogUserscriptsResetToDefaults,
                        SuccessAction = () => App.ShowInnerDialogView(null, true)
                    };

                    App.ShowInnerDialogView(progressDialog, true);
                })));
            }
        }

        public ICommand StorageUserscriptCommand
        {
            get
            {
                // Same window setup as EditUserscriptCommand, but the content's DataContext is a
                // UserscriptEditGmProperiesDialogViewModel. The same editWindow field and handlers
                // are reused.
                return (ICommand)(this.storageUserscriptCommand ?? (this.storageUserscriptCommand = new ICommand<UserscriptUI>(userscriptObj =>
                {
                    try
                    {
                        var dialog = new UserscriptEditDialog();
                        // The same UserscriptEditDialog view is reused here; only the view model
                        // differs from the code-edit path.
                        var viewModel = new UserscriptEditGmProperiesDialogViewModel(this, null, userscriptObj, this.userscriptService);
                        var window = new Window();
                        window.Content = dialog;
                        window.DataContext = viewModel;
                        //Set size to fresh sollenix dialog window
                        window.MinHeight = Application.Current.MainWindow.Height;
                        window.MinWidth = Application.Current.MainWindow.Width;
                        window.Height = Application.Current.MainWindow.Height;
                        window.Width = Application.Current.MainWindow.Width;
                        window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        window.Owner = (Window)Application.Current.MainWindow;
                        window.Title = userscriptObj.Name;
                        this.editWindow = window;
                        this.editWindow.SourceInitialized += this.OnEditWindowSourceInitialized;
                        this.editWindow.Closed += this.OnEditWindowClosed;
                        viewModel.ParentWindow = this.editWindow;
                        this.editWindow.ShowDialog();

                    }
                    catch (Exception ex)
                    {
                        Sollenix.Commons.Utils.Logger.Error("Error while editing userscript's GM properties: {0}", ex);
                    }
                })));
            }
        }


        #endregion

        //-----------------------------------------------------------------
        // Methods
        //-----------------------------------------------------------------
        #region

        public bool IsUserscriptsDisabled()
        {
            // Always reports false; no setting or service state is consulted.
            return false;
        }

        #endregion

        //-----------------------------------------------------------------
        // Event handlers
        //-----------------------------------------------------------------

        #region

        private void OnUserscriptServicePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Re-raises a change for the list property whatever property changed on the service,
            // so bindings re-read the collection.
            this.OnPropertyChanged("InstalledUserscriptList");
        }

        private void OnSettingsServicePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Both settings properties are re-announced for any settings-service change, because
            // each one is read through the service on every get.
            this.OnPropertyChanged("ProtectionSettingsUI");
            this.OnPropertyChanged("UserscriptSettingsUI");
        }

        private void OnEditWindowSourceInitialized(object sender, EventArgs e)
        {
            // Called through the SourceInitialized subscription while the window's native handle
            // is available, and passes the window held in editWindow to this call.
            Y1AN28ldcunf3bW9Mc.PZy3Q2epqFiQXeK389.mJyuWiwib4(this.editWindow);
        }

        private void OnEditWindowClosed(object sender, EventArgs e)
        {
            // Detaching here and nulling the field below lets the closed window be collected
            // without this view model keeping a reference to it.
            this.editWindow.SourceInitialized -= this.OnEditWindowSourceInitialized;
            this.editWindow.DataContext = null;
            // Clears the shared field so a later OnDispose sees no open window.
            this.editWindow = null;
        }

        #endregion

        //-----------------------------------------------------------------
        // Disposing
        //-----------------------------------------------------------------

        #region

        protected override void OnDispose()
        {
            // The base disposal runs first, then the handlers on both services are removed through
            // INotifyPropertyChanged casts, which throw if a service does not implement that
            // interface.
            base.OnDispose();
            ((System.ComponentModel.INotifyPropertyChanged)this.userscriptService).PropertyChanged -= this.OnUserscriptServicePropertyChanged;
            ((System.ComponentModel.INotifyPropertyChanged)this.settingsService).PropertyChanged -= this.OnSettingsServicePropertyChanged;
            // Only relevant when disposal happens while an edit window is still referenced; its
            // SourceInitialized handler is removed so it stops calling into this view model.
            if (this.editWindow != null)
            {
                this.editWindow.Closed += this.OnEditWindowClosed;
                this.editWindow.SourceInitialized -= this.OnEditWindowSourceInitialized;
            }
        }

        #endregion
    }
}
