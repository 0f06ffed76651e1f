/*
 * Backs the userscript section of the settings screen: it exposes the installed userscripts and
 * two settings objects read through the userscript and settings services, and re-raises their
 * change notifications as its own property changes. Commands are built lazily on first read and
 * then reused. The two edit commands open a modal window owned by the main window and keep it in
 * editWindow until its Closed event clears the field. Install, reinstall, uninstall and reset go
 * through inner dialogs, the last three as progress dialogs, and disposal detaches every event
 * handler this view model added.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using Sollenix.UI.Command;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using Sollenix.ViewModel;
using Sollenix.ViewModel.Dialogs;
using Sollenix.View.Dialogs;

using SolleNix.Utils.Logging;
using UserscriptUI = Sollenix.UI.Model.ExtensionUI;

namespace Sollenix.UI.ExtensionsSettings
{
    internal class ExtensionsSettingsViewModel : SettingsModelBase
    {
        private readonly IClientUserscriptService userscriptService;

        private readonly IClientSettingsService settingsService;

        /// <summary>
        /// The modal editor that is open now, shared by EditUserscript and
        /// EditUserscriptProperties; it is null when no editor is open, and both OnEditWindowClosed
        /// and OnDispose rely on that.
        /// </summary>
        private Window editWindow;

        /// <summary>
        /// Each command field stays null until its property getter first runs; after that the same
        /// instance is returned, so every binding sees one command object.
        /// </summary>
        private ICommand addUserscriptCommand;

        private ICommand editUserscriptCommand;

        private ICommand reinstallUserscriptCommand;

        private ICommand uninstallUserscriptCommand;

        private ICommand resetUserscriptsToDefaultsCommand;

        private ICommand storageUserscriptCommand;

        public ExtensionsSettingsViewModel(IClientUserscriptService userscriptService, IClientSettingsService settingsService)
        {
            this.userscriptService = userscriptService;
            // Both services must implement INotifyPropertyChanged, because the explicit casts
            // below throw InvalidCastException otherwise.
            this.settingsService = settingsService;
            ((INotifyPropertyChanged)this.userscriptService).PropertyChanged += OnUserscriptServicePropertyChanged;
            ((INotifyPropertyChanged)this.settingsService).PropertyChanged += OnSettingsServicePropertyChanged;
            // This reads through settingsService, so it has to come after the field is assigned
            // above.
            IsEnabled = ProtectionSettingsUI.IsExtensionsEnabled;
            IconKey = "ExtensionsSetting";
        }

        protected override void OnDispose()
        {
            // The view model stops listening to the services so their events no longer hold a
            // reference to it.
            base.OnDispose();
            ((INotifyPropertyChanged)userscriptService).PropertyChanged -= OnUserscriptServicePropertyChanged;
            ((INotifyPropertyChanged)settingsService).PropertyChanged -= OnSettingsServicePropertyChanged;
            // No editor is open, so there are no window handlers to detach.
            if (editWindow == null)
            {
                return;
            }

            editWindow.Closed -= OnEditWindowClosed;
            editWindow.SourceInitialized -= OnEditWindowSourceInitialized;
        }

        private void OnUserscriptServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change on the userscript service, whatever the property name, makes bindings
            // re-read the installed list.
            OnPropertyChanged("InstalledUserscriptList");
        }

        private void OnSettingsServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("ProtectionSettingsUI");
            OnPropertyChanged("UserscriptSettingsUI");
            // IsEnabled is set again here because the settings object may have changed, so the
            // extensions flag is read once more.
            IsEnabled = ProtectionSettingsUI.IsExtensionsEnabled;
        }

        public ICommand AddUserscriptCommand
        {
            get
            {
                return addUserscriptCommand ?? (addUserscriptCommand = new DelegateCommand(AddUserscript));
            }
        }

        public ICommand ResetUserscriptsToDefaultsCommand
        {
            get
            {
                return resetUserscriptsToDefaultsCommand ?? (resetUserscriptsToDefaultsCommand = new DelegateCommand(ResetUserscriptsToDefaults));
            }
        }

        public override string DisplayName
        {
            get
            {
                return "SettingsExtensions";
            }
        }

        public ICommand EditUserscriptCommand
        {
            get
            {
                // The typed command passes the bound userscript item from the view as the
                // parameter.
                return editUserscriptCommand ?? (editUserscriptCommand = new ICommand<UserscriptUI>(EditUserscript));
            }
        }

        public ObservableCollection<UserscriptUI> InstalledUserscriptList
        {
            get
            {
                // This returns the service's own collection, so adds and removes in it reach the
                // view without raising this property again.
                return userscriptService.Userscripts;
            }
        }

        public ProtectionSettingsUI ProtectionSettingsUI
        {
            get
            {
                return settingsService.ProtectionSettingsUI;
            }
        }

        public UserscriptSettingsUI UserscriptSettingsUI
        {
            get
            {
                return settingsService.UserscriptSettingsUI;
            }
        }

        public ICommand ReinstallUserscriptCommand
        {
            get
            {
                return reinstallUserscriptCommand ?? (reinstallUserscriptCommand = new ICommand<UserscriptUI>(ReinstallUserscript));
            }
        }

        public ICommand StorageUserscriptCommand
        {
            get
            {
                // The storage command opens the GM properties editor and not the code editor.
                return storageUserscriptCommand ?? (storageUserscriptCommand = new ICommand<UserscriptUI>(EditUserscriptProperties));
            }
        }

        public ICommand UninstallUserscriptCommand
        {
            get
            {
                return uninstallUserscriptCommand ?? (uninstallUserscriptCommand = new ICommand<UserscriptUI>(UninstallUserscript));
            }
        }

        private void EditUserscriptProperties(UserscriptUI userscript)
        {
            try
            {
                UserscriptEditDialog dialog = new UserscriptEditDialog();
                UserscriptEditGmPropertiesDialogViewModel viewModel = new UserscriptEditGmPropertiesDialogViewModel(this, null, userscript, userscriptService);
                Window mainWindow = Application.Current.MainWindow;
                // The editor starts at the main window's current size and uses that size as its
                // minimum. For example, a 1024x768 main window gives an editor that opens at
                // 1024x768 and cannot be made smaller.
                editWindow = new Window
                {
                    Content = dialog,
                    DataContext = viewModel,
                    MinHeight = mainWindow.Height,
                    MinWidth = mainWindow.Width,
                    Height = mainWindow.Height,
                    Width = mainWindow.Width,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    Owner = mainWindow,
                    Title = userscript.Name
                };
                // The handlers are attached before ShowDialog because SourceInitialized fires
                // while the window is being shown.
                editWindow.SourceInitialized += OnEditWindowSourceInitialized;
                editWindow.Closed += OnEditWindowClosed;
                viewModel.ParentWindow = editWindow;
                // ShowDialog blocks until the editor closes, so by the time it returns
                // OnEditWindowClosed has already set editWindow to null.
                editWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                // Any exception thrown while building or showing the editor is logged and then
                // swallowed, and the user gets no message.
                Logger.Error("Error while editing userscript's GM properties: {0}", new object[] { ex });
            }
        }

        private void AddUserscript()
        {
            App.ShowInnerDialogView(new UserscriptInstallDialogViewModel(this, null, userscriptService), true);
        }

        private void EditUserscript(UserscriptUI userscript)
        {
            try
            {
                UserscriptEditDialog dialog = new UserscriptEditDialog();
                // This mirrors EditUserscriptProperties step for step; only the dialog view model
                // type and the log text differ.
                UserscriptEditCodeDialogViewModel viewModel = new UserscriptEditCodeDialogViewModel(this, null, userscript, userscriptService);
                Window mainWindow = Application.Current.MainWindow;
                editWindow = new Window
                {
                    Content = dialog,
                    DataContext = viewModel,
                    MinHeight = mainWindow.Height,
                    MinWidth = mainWindow.Width,
                    Height = mainWindow.Height,
                    Width = mainWindow.Width,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    Owner = mainWindow,
                    Title = userscript.Name
                };
                editWindow.SourceInitialized += OnEditWindowSourceInitialized;
                editWindow.Closed += OnEditWindowClosed;
                viewModel.ParentWindow = editWindow;
                editWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                Logger.Error("Error while editing userscriptObj: {0}", new object[] { ex });
            }
        }

        private void ResetUserscriptsToDefaults()
        {
            // Any result other than OK, such as Cancel or closing the box, leaves the userscripts
            // unchanged.
            if (MessageBox.Show(
                    Application.Current.MainWindow,
                    Resources.UserscriptResetToDefaultsDialogDescription,
                    Resources.UserscriptResetToDefaultsDialogTitle,
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Exclamation) != MessageBoxResult.OK)
            {
                return;
            }

            // The progress dialog runs RunResetUserscriptsToDefaults. On success, its
            // SuccessAction calls ShowInnerDialogView with null.
            ProgressDialogViewModel progressDialog = new ProgressDialogViewModel(RunResetUserscriptsToDefaults, this, null, 640, 548)
            {
                Title = Resources.ProgressDialogUserscripts,
                InvokeButtonText = Resources.ProgressDialogResetUserscriptsToDefaults,
                ProgressText = Resources.ProgressDialogResettingUserscriptsToDefaults,
                SuccessText = Resources.ProgressDialogUserscriptsResetToDefaults,
                FailText = Resources.ProgressDialogResettingUserscriptsToDefaultsError,
                SuccessAction = () => App.ShowInnerDialogView(null, true)
            };
            App.ShowInnerDialogView(progressDialog, true);
        }

        private void OnEditWindowClosed(object sender, EventArgs e)
        {
            // Only SourceInitialized is detached here, and the field is set to null afterwards, so
            // OnDispose finds nothing left to detach for a window that has closed.
            editWindow.SourceInitialized -= OnEditWindowSourceInitialized;
            // Clearing DataContext drops the window's reference to the dialog view model.
            editWindow.DataContext = null;
            editWindow = null;
        }

        private void OnEditWindowSourceInitialized(object sender, EventArgs e)
        {
            // SourceInitialized is raised once the window's native handle exists, so the refresher
            // runs on a window that already has a handle.
            DialogRefresher.Refresh(editWindow);
        }

        private void ReinstallUserscript(UserscriptUI userscript)
        {
            // Unlike uninstall and reset, reinstall starts without a confirmation box. The lambda
            // captures the chosen userscript and returns null to match the object-returning work
            // delegate.
            ProgressDialogViewModel progressDialog = new ProgressDialogViewModel(() =>
            {
                userscriptService.ReinstallUserscript(userscript);
                return null;
            }, this, null, 640, 548)
            {
                Title = Resources.ProgressDialogUserscripts,
                InvokeButtonText = Resources.ProgressDialogReinstallUserscript,
                ProgressText = Resources.ProgressDialogReinstallingUserscripts,
                SuccessText = Resources.ProgressDialogUserscriptsReinstalled,
                SuccessAction = () => App.ShowInnerDialogView(null, true)
            };
            App.ShowInnerDialogView(progressDialog, true);
        }

        private void UninstallUserscript(UserscriptUI userscript)
        {
            if (MessageBox.Show(
                    Application.Current.MainWindow,
                    Resources.UserscriptUninstallDialogDescription,
                    Resources.UserscriptUninstallDialogTitle,
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Exclamation) != MessageBoxResult.OK)
            {
                return;
            }

            // This only runs after the user confirms the box above, and the removal itself happens
            // inside the progress dialog's work delegate.
            ProgressDialogViewModel progressDialog = new ProgressDialogViewModel(() =>
            {
                userscriptService.RemoveUserscript(userscript);
                return null;
            }, this, null, 640, 548)
            {
                Title = Resources.ProgressDialogUserscripts,
                InvokeButtonText = Resources.ProgressDialogUninstallUserscript,
                ProgressText = Resources.ProgressDialogUninstallingUserscript,
                SuccessText = Resources.ProgressDialogUserscriptUninstalled,
                SuccessAction = () => App.ShowInnerDialogView(null, true)
            };
            App.ShowInnerDialogView(progressDialog, true);
        }

        /// <summary>
        /// This is the work delegate for the reset progress dialog. It has no result to report, so
        /// it returns null.
        /// </summary>
        private object RunResetUserscriptsToDefaults()
        {
            userscriptService.ResetUserscriptsToDefaults();
            return null;
        }
    }
}
