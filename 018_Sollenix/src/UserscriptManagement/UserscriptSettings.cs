/*
 * Provides the userscript page of the settings screen: it exposes the installed userscripts and
 * two settings objects from injected services, plus commands that add, edit, reinstall, uninstall
 * or reset userscripts. Changes on the two services are turned into PropertyChanged notifications
 * for the settings properties, so bound views re-read them. Editing opens a modal window held in
 * the shared editWindow field. Its Closed handler clears that field, and OnDispose detaches any
 * handlers still attached to it. Reset, reinstall and uninstall run the service call inside a
 * progress dialog shown through App.ShowInnerDialogView, and reset and uninstall ask for OK first.
 */
namespace UserscriptManagement
{
    using Sollenix;
    using Sollenix.Command;
    using Sollenix.ViewModel;
    using Sollenix.ViewModel.Dialogs;
    using Sollenix.View.Dialogs;
    using Sollenix.UI.Service;
    using Sollenix.UI.Model;
    using Sollenix.UI.Properties;
    using Sollenix.Commons.Utils;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    /// <summary>
    /// The view model for the userscript settings page; it is disposed through the base class,
    /// which calls OnDispose.
    /// </summary>
    internal class UserscriptSettings : SettingsModelBase
    {
        /// <summary>
        /// Both services are stored as object and cast to their interfaces at each use, so a
        /// service lacking the needed interface fails only at that cast.
        /// </summary>
        private readonly object userscriptService;
        private readonly object settingsService;
        /// <summary>
        /// The edit window that is open now, or null; it is set by EditUserscript and
        /// EditUserscriptStorage and cleared in OnEditWindowClosed.
        /// </summary>
        private object editWindow;
        /// <summary>
        /// Command fields stay null until their property is first read, and then they cache the
        /// created command.
        /// </summary>
        private object addUserscriptCommand;
        private object editUserscriptCommand;
        private object reinstallUserscriptCommand;
        private object uninstallUserscriptCommand;
        private object resetUserscriptsToDefaultsCommand;
        private object storageUserscriptCommand;
        /// <summary>
        /// Runs the base cleanup first, then detaches this object's handlers from both services so
        /// they no longer call back into it.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            ((INotifyPropertyChanged)userscriptService).PropertyChanged -= OnUserscriptServicePropertyChanged;
            ((INotifyPropertyChanged)settingsService).PropertyChanged -= OnSettingsServicePropertyChanged;
            // A window that is still open at dispose time keeps its handlers until they are
            // removed here; after a normal close, the field is already null.
            if (editWindow != null)
            {
                ((Window)editWindow).Closed -= OnEditWindowClosed;
                ((Window)editWindow).SourceInitialized -= OnEditWindowSourceInitialized;
            }
        }
        /// <summary>
        /// Any userscript service change, whatever its property name, makes bindings re-read
        /// UserscriptSettingsUI.
        /// </summary>
        private void OnUserscriptServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("UserscriptSettingsUI");
        }
        /// <summary>
        /// A settings service change refreshes both setting objects, because both properties read
        /// straight from that service.
        /// </summary>
        private void OnSettingsServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("ProtectionSettingsUI");
            OnPropertyChanged("UserscriptSettingsUI");
        }
        public ICommand AddUserscriptCommand
        {
            get
            {
                // The ?? builds the command on the first get and returns the same instance on
                // every later get.
                return (ICommand)(addUserscriptCommand ?? (addUserscriptCommand = new DelegateCommand(AddUserscript)));
            }
        }
        public ICommand ResetUserscriptsToDefaultsCommand
        {
            get
            {
                return (ICommand)(resetUserscriptsToDefaultsCommand ?? (resetUserscriptsToDefaultsCommand = new DelegateCommand(ResetUserscriptsToDefaults)));
            }
        }
        public override string DisplayName
        {
            get
            {
                return (string) ("Userscripts");
            }
        }
        public ICommand EditUserscriptCommand
        {
            get
            {
                // The generic command hands its parameter, as a UserscriptUI, to EditUserscript.
                return (ICommand)(editUserscriptCommand ?? (editUserscriptCommand = new ICommand<UserscriptUI>(EditUserscript)));
            }
        }
        public ObservableCollection<UserscriptUI> InstalledUserscriptList
        {
            get
            {
                // Returns the service's own collection instead of a copy, so changes the service
                // makes to it reach bindings without a notification from this class.
                return ((IClientUserscriptService)userscriptService).Userscripts;
            }
        }
        public ProtectionSettingsUI ProtectionSettingsUI
        {
            get
            {
                // Fetched from the service on every get, which is why the handlers above only need
                // to raise the property name.
                return (ProtectionSettingsUI)((IClientSettingsService)settingsService).ProtectionSettingsUI;
            }
        }
        public UserscriptSettingsUI UserscriptSettingsUI
        {
            get
            {
                return (UserscriptSettingsUI)((IClientSettingsService)settingsService).UserscriptSettingsUI;
            }
        }
        public ICommand ReinstallUserscriptCommand
        {
            get
            {
                return (ICommand)(reinstallUserscriptCommand ?? (reinstallUserscriptCommand = new ICommand<UserscriptUI>(ReinstallUserscript)));
            }
        }
        public ICommand StorageUserscriptCommand
        {
            get
            {
                return (ICommand)(storageUserscriptCommand ?? (storageUserscriptCommand = new ICommand<UserscriptUI>(EditUserscriptStorage)));
            }
        }
        /// <summary>
        /// Opens the same dialog view as EditUserscript, but with the view model for the script's
        /// storage properties instead of its code.
        /// </summary>
        private void EditUserscriptStorage(UserscriptUI userscript)
        {
            try
            {
                UserscriptEditDialog dialog = new UserscriptEditDialog();
                UserscriptEditGmProperiesDialogViewModel vm = new UserscriptEditGmProperiesDialogViewModel(this, null, userscript, (IClientUserscriptService)userscriptService);
                // Each call replaces editWindow. ShowDialog below does not return until the window
                // closes.
                editWindow = new Window();
                ((ContentControl)editWindow).Content = dialog;
                ((FrameworkElement)editWindow).DataContext = vm;
                ((FrameworkElement)editWindow).MinHeight = ((FrameworkElement)Application.Current.MainWindow).Height;
                ((FrameworkElement)editWindow).MinWidth = ((FrameworkElement)Application.Current.MainWindow).Width;
                ((FrameworkElement)editWindow).Height = ((FrameworkElement)Application.Current.MainWindow).Height;
                ((FrameworkElement)editWindow).Width = ((FrameworkElement)Application.Current.MainWindow).Width;
                ((Window)editWindow).WindowStartupLocation = WindowStartupLocation.CenterScreen;
                ((Window)editWindow).Owner = Application.Current.MainWindow;
                ((Window)editWindow).Title = userscript.Name;
                ((Window)editWindow).SourceInitialized += OnEditWindowSourceInitialized;
                ((Window)editWindow).Closed += OnEditWindowClosed;
                // Lets the view model reach and close its host window.
                vm.ParentWindow = (Window)editWindow;
                ((Window)editWindow).ShowDialog();
            }
            catch (Exception e)
            {
                // Any failure while building or showing the window, including a null userscript,
                // is logged here and not rethrown.
                Logger.Error("Unable to reinstall userscript", new object[] { e });
            }
        }
        public ICommand UninstallUserscriptCommand
        {
            get
            {
                return (ICommand)(uninstallUserscriptCommand ?? (uninstallUserscriptCommand = new ICommand<UserscriptUI>(UninstallUserscript)));
            }
        }
        /// <summary>
        /// Adding goes through an inner dialog and not a separate window, so editWindow is not
        /// involved.
        /// </summary>
        private void AddUserscript()
        {
            UserscriptInstallDialogViewModel vm = new UserscriptInstallDialogViewModel(this, null, (IClientUserscriptService)userscriptService);
            App.ShowInnerDialogView(vm, true);
        }
        /// <summary>
        /// Builds a modal window around the code editing view model. The steps match
        /// EditUserscriptStorage: size from the main window, owner set, handlers attached, then
        /// ShowDialog.
        /// </summary>
        private void EditUserscript(UserscriptUI userscript)
        {
            try
            {
                UserscriptEditDialog dialog = new UserscriptEditDialog();
                UserscriptEditCodeDialogViewModel vm = new UserscriptEditCodeDialogViewModel(this, null, userscript, (IClientUserscriptService)userscriptService);
                editWindow = new Window();
                ((ContentControl)editWindow).Content = dialog;
                ((FrameworkElement)editWindow).DataContext = vm;
                ((FrameworkElement)editWindow).MinHeight = ((FrameworkElement)Application.Current.MainWindow).Height;
                ((FrameworkElement)editWindow).MinWidth = ((FrameworkElement)Application.Current.MainWindow).Width;
                ((FrameworkElement)editWindow).Height = ((FrameworkElement)Application.Current.MainWindow).Height;
                ((FrameworkElement)editWindow).Width = ((FrameworkElement)Application.Current.MainWindow).Width;
                ((Window)editWindow).WindowStartupLocation = WindowStartupLocation.CenterScreen;
                ((Window)editWindow).Owner = Application.Current.MainWindow;
                ((Window)editWindow).Title = userscript.Name;
                ((Window)editWindow).SourceInitialized += OnEditWindowSourceInitialized;
                ((Window)editWindow).Closed += OnEditWindowClosed;
                vm.ParentWindow = (Window)editWindow;
                ((Window)editWindow).ShowDialog();
            }
            catch (Exception e)
            {
                Logger.Error("Unable to reinstall userscript", new object[] { e });
            }
        }
        /// <summary>
        /// Asks for confirmation, then runs the reset inside a progress dialog.
        /// </summary>
        private void ResetUserscriptsToDefaults()
        {
            MessageBoxResult res = MessageBox.Show(Application.Current.MainWindow, Resources.UserscriptResetToDefaultsDialogDescription, Resources.UserscriptResetToDefaultsDialogTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
            // Cancel, or closing the message box, gives a result other than OK and stops the
            // reset.
            if (res != MessageBoxResult.OK) return;
            // The delegate is handed to the progress dialog, which decides when to invoke it; it
            // returns null because there is no result to report.
            Func<object> action = delegate
            {
                try
                {
                    ((IClientUserscriptService)userscriptService).ResetUserscriptsToDefaults();
                    return null;
                }
                catch
                {
                    // Any exception from the service is replaced by one that carries only the
                    // localized error text, and the original exception is not attached to it.
                    throw new Exception(Resources.ProgressDialogResettingUserscriptsToDefaultsError);
                }
            };
            // The two numbers are passed to the progress dialog exactly as written.
            ProgressDialogViewModel progressDialogVm = new ProgressDialogViewModel(action, this, null, 630, 435);
            progressDialogVm.Title = Resources.ProgressDialogUserscripts;
            progressDialogVm.InvokeButtonText = Resources.ProgressDialogResetUserscriptsToDefaults;
            progressDialogVm.ProgressText = Resources.ProgressDialogResettingUserscriptsToDefaults;
            progressDialogVm.SuccessText = Resources.ProgressDialogUserscriptsResetToDefaults;
            // After success, App.ShowInnerDialogView is called with null.
            progressDialogVm.SuccessAction = delegate
            {
                App.ShowInnerDialogView(null, true);
            };
            App.ShowInnerDialogView(progressDialogVm, true);
        }
        /// <summary>
        /// Runs when the edit window closes; it drops the SourceInitialized handler and the view
        /// model reference.
        /// </summary>
        private void OnEditWindowClosed(object sender, EventArgs e)
        {
            ((Window)editWindow).SourceInitialized -= OnEditWindowSourceInitialized;
            ((Window)editWindow).DataContext = null;
            // Clearing the field keeps OnDispose from touching a window that is already closed.
            editWindow = null;
        }
        private void OnEditWindowSourceInitialized(object sender, EventArgs e)
        {
            // Passes the current edit window to this call once the window's native source exists.
            ShutdownHelper.xbe692PP8GfCatJB6v.Cwh0E911Wg(editWindow);
        }
        /// <summary>
        /// Reinstalling starts the progress dialog at once, without a confirmation, and sends the
        /// selected script to the service.
        /// </summary>
        private void ReinstallUserscript(UserscriptUI userscript)
        {
            {
                Func<object> action = delegate
                {
                    ((IClientUserscriptService)userscriptService).ReinstallUserscript(userscript);
                    return null;
                };
                ProgressDialogViewModel progressDialogVm = new ProgressDialogViewModel(action, this, null, 630, 435);
                progressDialogVm.Title = Resources.ProgressDialogUserscripts;
                progressDialogVm.InvokeButtonText = Resources.ProgressDialogReinstallUserscript;
                progressDialogVm.ProgressText = Resources.ProgressDialogReinstallingUserscripts;
                progressDialogVm.SuccessText = Resources.ProgressDialogUserscriptsReinstalled;
                progressDialogVm.SuccessAction = delegate
                {
                    App.ShowInnerDialogView(null, true);
                };
                App.ShowInnerDialogView(progressDialogVm, true);
            }
        }
        /// <summary>
        /// Uninstalling asks for OK/Cancel first; any result other than OK returns without touching
        /// the service.
        /// </summary>
        private void UninstallUserscript(UserscriptUI userscript)
        {
            {
                MessageBoxResult res = MessageBox.Show(Application.Current.MainWindow, Resources.UserscriptUninstallDialogDescription, Resources.UserscriptUninstallDialogTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (res != MessageBoxResult.OK) return;
                // The removal runs only when the progress dialog invokes this delegate, not when
                // the delegate is created.
                Func<object> action = delegate
                {
                    ((IClientUserscriptService)userscriptService).RemoveUserscript(userscript);
                    return null;
                };
                ProgressDialogViewModel progressDialogVm = new ProgressDialogViewModel(action, this, null, 630, 435);
                progressDialogVm.Title = Resources.ProgressDialogUserscripts;
                progressDialogVm.InvokeButtonText = Resources.ProgressDialogUninstallUserscript;
                progressDialogVm.ProgressText = Resources.ProgressDialogUninstallingUserscript;
                progressDialogVm.SuccessText = Resources.ProgressDialogUserscriptUninstalled;
                // On success, the inner dialog is replaced with null, as in the other progress
                // flows.
                progressDialogVm.SuccessAction = delegate
                {
                    App.ShowInnerDialogView(null, true);
                };
                App.ShowInnerDialogView(progressDialogVm, true);
            }
        }
    }
}
