/*
 * Backs a settings page for installed userscripts. It exposes the userscript list and the
 * protection and userscript settings objects directly from two injected services, and turns user
 * actions into dialogs. The constructor subscribes to both services' PropertyChanged events and
 * re-raises its own notifications so that bindings reread the pass-through properties; OnDispose
 * detaches those handlers. Adding a userscript opens an install dialog, reinstalling and
 * uninstalling run the service call inside a progress dialog, and editing opens a separate modal
 * window whose reference is kept in a field until it closes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Sollenix.Command;
using Sollenix.Commons.Utils;
using Sollenix.UI.Extensions;
using Sollenix.UI.Service;
using Sollenix.ViewModel.Dialogs;
using Sollenix.View.Dialogs;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;

namespace Sollenix.ViewModel.Settings
{
    #region UserscriptSettingsViewModel

    internal class UserscriptSettingsViewModel : SettingsModelBase
    {
        #region Private fields

        /// <summary>
        /// Supplies the installed list and receives the reinstall and remove calls.
        /// </summary>
        private readonly IClientUserscriptService m_UserscriptService;

        private readonly IClientSettingsService m_SettingsService;

        /// <summary>
        /// Set only while EditUserscript's modal window is open. OnUserscriptEditorWindowClosed
        /// resets it to null, and the SourceInitialized handler reads it.
        /// </summary>
        private Window m_UserscriptEditorWindow;

        #endregion

        #region Constructor

        public UserscriptSettingsViewModel(IClientUserscriptService userscriptService, IClientSettingsService settingsService)
        {
            m_UserscriptService = userscriptService;
            m_SettingsService = settingsService;

            // These subscriptions let the services keep a reference to this view model until
            // OnDispose removes them.
            m_UserscriptService.PropertyChanged += OnUserscriptServicePropertyChanged;
            m_SettingsService.PropertyChanged += OnSettingsServicePropertyChanged;
        }

        #endregion

        #region Public properties

        #region AddUserscriptCommand

        private ICommand m_AddUserscriptCommand;

        public ICommand AddUserscriptCommand
        {
            // Created on the first get and reused afterwards, so every binding receives the same
            // command instance. The other commands below follow the same pattern.
            get { return m_AddUserscriptCommand ?? (m_AddUserscriptCommand = new DelegateCommand(AddUserscript)); }
        }

        #endregion

        #region DisplayName

        public override string DisplayName
        {
            get { return "SettingsExtensions"; }
        }

        #endregion

        #region EditUserscriptCommand

        private ICommand m_EditUserscriptCommand;

        public ICommand EditUserscriptCommand
        {
            get { return m_EditUserscriptCommand ?? (m_EditUserscriptCommand = new ICommand<UserscriptUI>(EditUserscript)); }
        }

        #endregion

        #region InstalledUserscriptList

        public System.Collections.ObjectModel.ObservableCollection<UserscriptUI> InstalledUserscriptList
        {
            // Passes the service's collection through unchanged. Any property change on the
            // service re-raises this property's notification, so bindings fetch the collection
            // again.
            get { return m_UserscriptService.Userscripts; }
        }

        #endregion

        #region ProtectionSettingsUI

        public ProtectionSettingsUI ProtectionSettingsUI
        {
            get { return m_SettingsService.ProtectionSettingsUI; }
        }

        #endregion

        #region UserscriptSettingsUI

        public UserscriptSettingsUI UserscriptSettingsUI
        {
            get { return m_SettingsService.UserscriptSettingsUI; }
        }

        #endregion

        #region ReinstallUserscriptCommand

        private ICommand m_ReinstallUserscriptCommand;

        /// <summary>
        /// Command which reinstalls a userscriptObj
        /// </summary>
        public ICommand ReinstallUserscriptCommand
        {
            get { return m_ReinstallUserscriptCommand ?? (m_ReinstallUserscriptCommand = new ICommand<UserscriptUI>(ReinstallUserscript)); }
        }

        #endregion

        #region UninstallUserscriptCommand

        private ICommand m_UninstallUserscriptCommand;

        /// <summary>
        /// Command which uninstalls a userscriptObj
        /// </summary>
        public ICommand UninstallUserscriptCommand
        {
            get { return m_UninstallUserscriptCommand ?? (m_UninstallUserscriptCommand = new ICommand<UserscriptUI>(UninstallUserscript)); }
        }

        #endregion

        #endregion

        #region Public methods

        protected override void OnDispose()
        {
            base.OnDispose();

            m_UserscriptService.PropertyChanged -= OnUserscriptServicePropertyChanged;
            m_SettingsService.PropertyChanged -= OnSettingsServicePropertyChanged;

            if (m_UserscriptEditorWindow != null)
            {
                m_UserscriptEditorWindow.Closed += OnUserscriptEditorWindowClosed;
                m_UserscriptEditorWindow.SourceInitialized -= HideMinimizaAndMaximizeButtons;
            }
        }

        #endregion

        #region Private methods

        private void OnUserscriptServicePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The property name in the event args is never checked, so a change to any service
            // property refreshes the list binding.
            OnPropertyChanged("InstalledUserscriptList");
        }

        private void OnSettingsServicePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The event args are ignored here as well, so every settings change raises both
            // notifications.
            OnPropertyChanged("ProtectionSettingsUI");
            OnPropertyChanged("UserscriptSettingsUI");
        }

        #region AddUserscript

        private void AddUserscript()
        {
            // The install dialog receives this view model and the service, and it is shown in
            // App's inner dialog host instead of a separate window.
            var vm = new UserscriptInstallDialogViewModel(this, null, m_UserscriptService);
            App.ShowInnerDialogView(vm, true);
        }

        #endregion

        #region EditUserscript

        private void EditUserscript(UserscriptUI userscript)
        {
            try
            {
                var view = new UserscriptEditDialog();
                var vm = new UserscriptEditDialogViewModel(this, null, userscript, m_UserscriptService);

                // The editor copies the main window's current size as both its starting size and
                // its minimum size. For example, a 1024×768 main window gives an editor that opens
                // at 1024×768 and cannot be made smaller. Setting Owner keeps the editor above the
                // main window.
                m_UserscriptEditorWindow = new Window
                {
                    Content = view,
                    DataContext = vm,
                    MinHeight = Application.Current.MainWindow.Height,
                    MinWidth = Application.Current.MainWindow.Width,
                    Height = Application.Current.MainWindow.Height,
                    Width = Application.Current.MainWindow.Width,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    Owner = Application.Current.MainWindow,
                    Title = userscript.Name
                };
                // Attached before ShowDialog because SourceInitialized fires while the window is
                // being shown, when its handle is created.
                m_UserscriptEditorWindow.SourceInitialized += HideMinimizaAndMaximizeButtons;
                m_UserscriptEditorWindow.Closed += OnUserscriptEditorWindowClosed;

                // Gives the dialog view model its host window before the modal loop starts.
                vm.ParentWindow = m_UserscriptEditorWindow;
                // Blocks until the window closes, and by that point the Closed handler has already
                // cleared the field.
                m_UserscriptEditorWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, including one raised while building the
                // window, so the command never throws into the UI.
                Logger.Error("Error while editing userscriptObj: {0}", ex);
            }
        }

        private void OnUserscriptEditorWindowClosed(object sender, EventArgs e)
        {
            // Detaches the SourceInitialized handler and clears DataContext so the closed window
            // no longer holds the view model, then drops the field. The next edit builds a fresh
            // window.
            m_UserscriptEditorWindow.SourceInitialized -= HideMinimizaAndMaximizeButtons;
            m_UserscriptEditorWindow.DataContext = null;
            m_UserscriptEditorWindow = null;
        }

        private void HideMinimizaAndMaximizeButtons(object sender, EventArgs eventArgs)
        {
            // Reads the field rather than sender. This works because the field is assigned before
            // ShowDialog can raise SourceInitialized.
            m_UserscriptEditorWindow.HideMinimizeAndMaximizeButtons();
        }

        #endregion

        #region ReinstallUserscript

        private void ReinstallUserscript(UserscriptUI userscript)
        {
            // The service call is wrapped as a Func<object> that returns null, because the
            // progress dialog takes a function with a result and no result is needed here.
            var threadFunc = (Func<object>)(() =>
            {
                m_UserscriptService.ReinstallUserscript(userscript);
                return null;
            });

            var progressDialogViewModel = new ProgressDialogViewModel(threadFunc, this, null, 630, 435)
            {
                Title = Resources.ProgressDialogUserscripts,
                InvokeButtonText = Resources.ProgressDialogReinstallUserscript,
                ProgressText = Resources.ProgressDialogReinstallingUserscripts,
                SuccessText = Resources.ProgressDialogUserscriptsReinstalled,
                SuccessAction = () => { App.ShowInnerDialogView(null, true); }
            };

            // The reinstall does not start here: it runs when the progress dialog executes
            // threadFunc. SuccessAction then shows a null inner dialog.
            App.ShowInnerDialogView(progressDialogViewModel, true);
        }

        #endregion

        #region UninstallUserscript

        private void UninstallUserscript(UserscriptUI userscript)
        {
            // Asks for confirmation before uninstalling. Any result other than OK, including
            // closing the box, leaves the script installed and opens no progress dialog.
            var result = MessageBox.Show(Application.Current.MainWindow, 
                                        Resources.UserscriptUninstallDialogDescription, 
                                        Resources.UserscriptUninstallDialogTitle, 
                                        MessageBoxButton.OKCancel,
                                        MessageBoxImage.Warning);

            if (result == MessageBoxResult.OK)
            {
                // Same wrapping as in ReinstallUserscript, but the call removes the script through
                // the service.
                var threadFunc = (Func<object>)(() =>
                {
                    m_UserscriptService.RemoveUserscript(userscript);
                    return null;
                });

                var progressDialogViewModel = new ProgressDialogViewModel(threadFunc, this, null, 630, 435)
                {
                    Title = Resources.ProgressDialogUserscripts,
                    InvokeButtonText = Resources.ProgressDialogUninstallUserscript,
                    ProgressText = Resources.ProgressDialogUninstallingUserscript,
                    SuccessText = Resources.ProgressDialogUserscriptUninstalled,
                    SuccessAction = () => { App.ShowInnerDialogView(null, true); }
                };

                App.ShowInnerDialogView(progressDialogViewModel, true);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Always false, whatever the build configuration.
        /// </summary>
        public bool IsDebug { get { return false; } }
    }

    #endregion
}
