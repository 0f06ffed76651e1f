/*
 * Backs a settings page for userscripts. It exposes the installed userscript list and two settings
 * containers, all read from two services. It also offers lazily built commands to add, edit,
 * reinstall, uninstall, reset to defaults, or edit the GM properties of a script. The services are
 * held as plain objects and cast to IClientUserscriptService or IClientSettingsService at each
 * use, and handlers turn their PropertyChanged events into change notifications for this model's
 * matching properties. Code and GM editing open a modal window kept in editWindow until its Closed
 * handler clears it. The remaining actions go through inner dialog view models, with reinstall,
 * uninstall and reset run as tasks inside a progress dialog.
 */
using Sollenix;
using Sollenix.Commons.Utils;
using Sollenix.Command;
using Sollenix.UI.Model;
using System;
using System.Windows;
using System.ComponentModel;
using Sollenix.View.Dialogs;
using System.Windows.Input;
using Sollenix.UI;
using System.Collections.ObjectModel;
using Sollenix.UI.Service;
using System.Windows.Controls;
using Sollenix.ViewModel.Dialogs;
using Sollenix.UI.Properties;

namespace UserscriptSettings
{
    class UserscriptSettingsModel : Sollenix.ViewModel.SettingsModelBase
    {
        /// <summary>
        /// Typed as Object, so every use casts to the service interface it needs; a service that
        /// lacks that interface fails with InvalidCastException at the point of use.
        /// </summary>
        private readonly Object userscriptService;
        private readonly Object settingsService;
        private Window editWindow;

        private ICommand addUserscriptCommand;
        private ICommand editUserscriptCommand;
        private ICommand reinstallUserscriptCommand;
        private ICommand uninstallUserscriptCommand;
        private ICommand resetUserscriptsToDefaultsCommand;
        private ICommand storageUserscriptCommand;

        /// <inheritdoc />
        protected override void OnDispose()
        {
            // Detaches this model's handlers from both services' PropertyChanged events so the
            // services stop calling into a disposed model.
            base.OnDispose();
            ((INotifyPropertyChanged) this.userscriptService).PropertyChanged -=
                this.OnUserscriptServicePropertyChanged;
            ((INotifyPropertyChanged) this.settingsService).PropertyChanged -=
                this.OnSettingsServicePropertyChanged;

            // editWindow is non-null only between opening an edit window and its Closed handler
            // running, so this branch covers disposal while an edit window is still open.
            if (this.editWindow != null)
            {
                this.editWindow.Closed += this.OnEditWindowClosed;
                this.editWindow.SourceInitialized -= this.OnEditWindowSourceInitialized;
            }
        }

        /// <summary>
        /// The property name in e is ignored: any change on the userscript service re-raises
        /// InstalledUserscriptList, making bindings re-read the list from the service.
        /// </summary>
        private void OnUserscriptServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("InstalledUserscriptList");
        }

        /// <summary>
        /// Any settings-service change refreshes both containers, since both getters read straight
        /// through that service.
        /// </summary>
        private void OnSettingsServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("ProtectionSettingsUI");
            OnPropertyChanged("UserscriptSettingsUI");
        }

        /// <inheritdoc />
        public override string DisplayName
        {
            get
            {
                // A fixed string, the same for every instance.
                return "SettingsExtensions";
            }
        }

        /// <summary>
        /// Command for reinstalling user script.
        /// </summary>
        public ICommand ReinstallUserscriptCommand
        {
            get
            {
                // Each command is built on first read and cached in its field, so later reads and
                // all bindings share one instance; this one forwards its UserscriptUI parameter to
                // ReinstallUserscript.
                return this.reinstallUserscriptCommand ??
                       (this.reinstallUserscriptCommand =
                           new Sollenix.Command.ICommand<UserscriptUI>(this.ReinstallUserscript));
            }
        }

        /// <summary>
        /// Command for adding new userscript.
        /// </summary>
        public ICommand AddUserscriptCommand
        {
            get
            {
                // AddUserscript takes no parameter, so a plain DelegateCommand is used instead of
                // the typed command.
                return this.addUserscriptCommand ?? (this.addUserscriptCommand = new DelegateCommand(this.AddUserscript));
            }
        }

        /// <summary>
        /// Command for editing added user script.
        /// </summary>
        public ICommand EditUserscriptCommand
        {
            get
            {
                return this.editUserscriptCommand ??
                       (this.editUserscriptCommand =
                           new Sollenix.Command.ICommand<UserscriptUI>(this.EditUserscript));
            }
        }

        /// <summary>
        /// Command for editing the GM properties of a user script.
        /// </summary>
        public ICommand StorageUserscriptCommand
        {
            get
            {
                return this.storageUserscriptCommand ??
                       (this.storageUserscriptCommand =
                           new Sollenix.Command.ICommand<UserscriptUI>(this.EditUserscriptGmProperties));
            }
        }

        public bool IsEditLocked()
        {
            return false;
        }

        /// <summary>
        /// Same window setup as EditUserscript, but with the GM properties view model in the
        /// window's DataContext.
        /// </summary>
        private void EditUserscriptGmProperties(UserscriptUI userscript)
        {
            try
            {
                var dialog = new UserscriptEditDialog();
                var viewModel = new UserscriptEditGmProperiesDialogViewModel(this, null, userscript,
                    (IClientUserscriptService) this.userscriptService);
                // Height and width copy the main window's current size as both the starting size
                // and the minimum, so the editor cannot be shrunk below it; the main window is the
                // owner and the title is the script's name.
                this.editWindow = new Window
                {
                    Content = dialog,
                    DataContext = viewModel,
                    MinHeight = Application.Current.MainWindow.Height,
                    MinWidth = Application.Current.MainWindow.Width,
                    Height = Application.Current.MainWindow.Height,
                    Width = Application.Current.MainWindow.Width,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    Owner = Application.Current.MainWindow,
                    Title = userscript.Name
                };
                // Subscribed before ShowDialog so the handler is in place when the window's source
                // is initialized.
                this.editWindow.SourceInitialized += this.OnEditWindowSourceInitialized;
                // Set before ShowDialog so the view model has its window while the dialog is
                // running.
                viewModel.ParentWindow = this.editWindow;
                this.editWindow.Closed += this.OnEditWindowClosed;
                // ShowDialog returns only after the window closes, by which point
                // OnEditWindowClosed has already cleared editWindow.
                this.editWindow.ShowDialog();
            }
            catch (Exception e)
            {
                // Any failure in building or showing the window, including a null userscript, is
                // logged here and not rethrown to the command.
                Logger.Error("Error while editing userscript's GM properties: {0}", e);
            }
        }

        /// <summary>
        /// Opens the code editor for a user script.
        /// </summary>
        private void EditUserscript(UserscriptUI userscript)
        {
            UserscriptEditDialog dialog;
            UserscriptEditCodeDialogViewModel viewModel;

            try
            {
                dialog = new UserscriptEditDialog();
                // Identical to the GM editor except for the view model type, which is what selects
                // the code editor.
                viewModel = new UserscriptEditCodeDialogViewModel(this, null, userscript,
                    (IClientUserscriptService) this.userscriptService);
                this.editWindow = new Window
                {
                    Content = dialog,
                    DataContext = viewModel,
                    MinHeight = Application.Current.MainWindow.Height,
                    MinWidth = Application.Current.MainWindow.Width,
                    Height = Application.Current.MainWindow.Height,
                    Width = Application.Current.MainWindow.Width,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    Owner = Application.Current.MainWindow,
                    Title = userscript.Name
                };
                this.editWindow.SourceInitialized += this.OnEditWindowSourceInitialized;

                viewModel.ParentWindow = this.editWindow;
                this.editWindow.Closed += this.OnEditWindowClosed;
                this.editWindow.ShowDialog();
            }
            catch (Exception e)
            {
                Logger.Error("Error while editing userscriptObj: {0}", e);
            }
        }

        /// <summary>
        /// Works on the field, not on sender. Clearing DataContext drops the window's reference to
        /// the view model, and nulling the field marks that no edit window is open, which OnDispose
        /// checks.
        /// </summary>
        private void OnEditWindowClosed(object sender, EventArgs e)
        {
            this.editWindow.SourceInitialized -= this.OnEditWindowSourceInitialized;
            this.editWindow.DataContext = null;
            this.editWindow = null;
        }

        private void OnEditWindowSourceInitialized(object sender, EventArgs e)
        {
            // Called with the current edit window once its source is initialized.
            n0bTY4cdtifFFM570a.CfWeaDqxFFKEgLLqh0.gSxCJ6ytWj(this.editWindow);
        }

        public ObservableCollection<UserscriptUI> InstalledUserscriptList
        {
            get
            {
                // Returns the service's collection directly, so item changes reach the view
                // through the ObservableCollection's own notifications.
                return ((IClientUserscriptService) this.userscriptService).Userscripts;
            }
        }

        /// <summary>
        /// Protection settings UI container object.
        /// </summary>
        public ProtectionSettingsUI ProtectionSettingsUI
        {
            get { return ((IClientSettingsService) this.settingsService).ProtectionSettingsUI; }
        }

        /// <summary>
        /// Userscript settings UI container object.
        /// </summary>
        public UserscriptSettingsUI UserscriptSettingsUI
        {
            get { return ((IClientSettingsService) this.settingsService).UserscriptSettingsUI; }
        }

        private void AddUserscript()
        {
            // The whole install flow is handed to the dialog view model, which gets the userscript
            // service; nothing runs here after the dialog is shown.
            var viewModel = new UserscriptInstallDialogViewModel(this, null, (IClientUserscriptService) this.userscriptService);
            App.ShowInnerDialogView(viewModel, true);
        }

        /// <summary>
        /// Command for reset userscripts to defaults.
        /// </summary>
        public ICommand ResetUserscriptsToDefaultsCommand
        {
            get
            {
                return this.resetUserscriptsToDefaultsCommand ??
                       (this.resetUserscriptsToDefaultsCommand = new DelegateCommand(ResetUserscriptsToDefaults));
            }
        }

        /// <summary>
        /// Command for uninstall userscript.
        /// </summary>
        public ICommand UninstallUserscriptCommand
        {
            get
            {
                return this.uninstallUserscriptCommand ??
                       (this.uninstallUserscriptCommand =
                           new Sollenix.Command.ICommand<UserscriptUI>(this.UninstallUserscript));
            }
        }

        private void ResetUserscriptsToDefaults()
        {
            var result = System.Windows.MessageBox.Show(Application.Current.MainWindow,
                Resources.UserscriptResetToDefaultsDialogDescription,
                Resources.UserscriptResetToDefaultsDialogTitle, MessageBoxButton.OKCancel,
                MessageBoxImage.Exclamation);
            // Only OK proceeds; Cancel or closing the box leaves the scripts untouched.
            if (result == MessageBoxResult.OK)
            {
                // The task is not run here but handed to the progress dialog. Any failure is
                // replaced with an exception carrying the localized error text, so the original
                // exception is not passed on.
                Func<object> task = () =>
                {
                    try
                    {
                        ((IClientUserscriptService) this.userscriptService).ResetUserscriptsToDefaults();
                        return null;
                    }
                    catch
                    {
                        throw new Exception(Sollenix.UI.Properties.Resources
                            .ProgressDialogResettingUserscriptsToDefaultsError);
                    }
                };

                // The task, this model, null and the two fixed numbers are passed unchanged. The
                // success action calls ShowInnerDialogView with null in place of a view model.
                var progressWindow = new ProgressDialogViewModel(task, this, null, 630, 435)
                {
                    Title = Resources.ProgressDialogUserscripts,
                    InvokeButtonText = Resources.ProgressDialogResetUserscriptsToDefaults,
                    ProgressText = Resources.ProgressDialogResettingUserscriptsToDefaults,
                    SuccessText = Resources.ProgressDialogUserscriptsResetToDefaults,
                    SuccessAction = () => App.ShowInnerDialogView(null, true)
                };
                App.ShowInnerDialogView(progressWindow, true);
            }
        }

        private void ReinstallUserscript(UserscriptUI userscript)
        {
            // Unlike reset and uninstall, reinstall asks for no confirmation and lets exceptions
            // from the service leave the task unwrapped.
            Func<object> task = () =>
            {
                ((IClientUserscriptService) this.userscriptService).ReinstallUserscript(userscript);
                return null;
            };

            var progressWindow = new ProgressDialogViewModel(task, this, null, 630, 435)
            {
                Title = Resources.ProgressDialogUserscripts,
                InvokeButtonText = Resources.ProgressDialogReinstallUserscript,
                ProgressText = Resources.ProgressDialogReinstallingUserscripts,
                SuccessText = Resources.ProgressDialogUserscriptsReinstalled,
                SuccessAction = () => App.ShowInnerDialogView(null, true)
            };
            App.ShowInnerDialogView(progressWindow, true);
        }

        private void UninstallUserscript(UserscriptUI userscript)
        {
            // Built before the prompt, but used only if the user answers OK.
            Func<object> task = () =>
            {
                ((IClientUserscriptService) this.userscriptService).RemoveUserscript(userscript);
                return null;
            };

            var result = MessageBox.Show(Application.Current.MainWindow,
                Resources.UserscriptUninstallDialogDescription,
                Resources.UserscriptUninstallDialogTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
            if (result == MessageBoxResult.OK)
            {
                var progressWindow = new ProgressDialogViewModel(task, this, null, 630, 435)
                {
                    Title = Resources.ProgressDialogUserscripts,
                    InvokeButtonText = Resources.ProgressDialogUninstallUserscript,
                    ProgressText = Resources.ProgressDialogUninstallingUserscript,
                    SuccessText = Resources.ProgressDialogUserscriptUninstalled,
                    SuccessAction = () => App.ShowInnerDialogView(null, true)
                };
                App.ShowInnerDialogView(progressWindow, true);
            }
        }
    }
}
