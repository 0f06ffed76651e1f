/*
 * Backs the user scripts settings tab by exposing the installed scripts held by the user script
 * controller and the commands the tab binds to. Each command is built on first access and cached
 * in its backing field. Each one hands its work to ServiceController.Instance.UserscriptController
 * or to dialogs shown through App. Uninstalling, reloading and resetting act only after the user
 * answers OK in a prompt. Updating runs asynchronously and reports through balloons, and editing
 * opens its own modal window around an edit dialog view model.
 */
namespace Sollenix.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Input;

    using Sollenix.Commons.Lang;
    using Sollenix.Command;
    using Sollenix.UI.Controllers;
    using Sollenix.UI.Model;
    using Sollenix.UI.Properties;
    using Sollenix.View.InnerDialogs;
    using Sollenix.ViewModel.InnerDialogs;
    using System.Windows.Controls;

    public sealed class UserscriptsSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Defines the name of settings tab
        /// </summary>
        public override string DisplayName { get { return "User Scripts"; } }
        

        /// <summary>
        /// Gets collection of installed userscripts
        /// </summary> 
        public ObservableCollection<UserscriptUI> Userscripts
        {
            get
            {
                // The collection comes from the controller on each get; this view model keeps no
                // list of its own and raises no change notification for it.
                return ServiceController.Instance.UserscriptController.Userscripts;
            }
        }


        public bool IsDebug
        {
            get
            {
                // Fixed at false, so the reload command always shows its confirmation box before
                // doing anything.
                return false;
            }
        }


        private ICommand _installUserscriptCommand;
        public ICommand InstallUserscriptCommand
        {
            get
            {
                // Built on first get and stored, so every binding to this property receives the
                // same command instance; the other commands below follow the same pattern.
                return _installUserscriptCommand ?? (_installUserscriptCommand = new DelegateCommand(
                    () => { App.ShowInnerDialogView(new UserscriptInstallViewModel(), true); }));
            }
        }



        private ICommand _switchUserscriptLockCommand;
        public ICommand SwitchUserscriptLockCommand
        {
            get
            {
                return _switchUserscriptLockCommand ?? (_switchUserscriptLockCommand = new DelegateCommand<UserscriptUI>(
                    (e) =>
                    {
                        // The cast uses as, so an argument of any other type reaches the
                        // controller as null.
                        var userscriptUI = e as UserscriptUI;

                        ServiceController.Instance.UserscriptController.SwitchUserscriptStatus(userscriptUI);
                    }));
            }
        }



        private ICommand _uninstallUserscriptCommand;
        public ICommand UninstallUserscriptCommand
        {
            get
            {
                return _uninstallUserscriptCommand ?? (_uninstallUserscriptCommand = new DelegateCommand<UserscriptUI>(
                    (e) =>
                    {
                        var result = MessageBox.Show(Resources.UserscriptsConfirmUninstallText, Resources.UserscriptsConfirmUninstallCaption, MessageBoxButton.OKCancel,
                            MessageBoxImage.Exclamation);

                        // Cancel, or closing the box, returns here and nothing is uninstalled.
                        if (result != MessageBoxResult.OK)
                        {
                            return;
                        }

                        // As in the lock command, a parameter of another type becomes null before
                        // it is passed on.
                        var userscriptUI = e as UserscriptUI;

                        ServiceController.Instance.UserscriptController.UninstallUserscript(userscriptUI);
                    }));
            }
        }



        private ICommand _updateAllUserscriptsCommand;
        public ICommand UpdateAllUserscriptsCommand
        {
            get
            {
                // The action returns the controller's update check; completeAction receives its
                // result and errorAction receives the failure, and no cancel handler is supplied.
                return _updateAllUserscriptsCommand ?? (_updateAllUserscriptsCommand = new AsyncDelegateCommand(
                    action: () =>
                    {
                        return ServiceController.Instance.UserscriptController.CheckForUserscriptsUpdates();
                    },
                    cancelAction: null,
                    completeAction: (e) =>
                    {
                        // A result that is not an IList of UserscriptUI becomes null, and the
                        // command then ends with no balloon at all.
                        var userscriptUIs = e as System.Collections.Generic.IList<UserscriptUI>;

                        if (userscriptUIs == null)
                        {
                            return;
                        }

                        if (userscriptUIs.Any())
                        {
                            // Scripts are reloaded only when at least one was reported as updated;
                            // an empty list skips the reload.
                            ServiceController.Instance.UserscriptController.ReloadUserscripts();

                            var sb = new StringBuilder();
                            // Append rather than AppendLine, because the loop starts each entry
                            // with its own line break.
                            sb.Append(Resources.UserscriptsUpdatedSuccessText);

                            foreach (var userscriptUI in userscriptUIs)
                            {
                                sb.AppendLine();
                                // For two updated scripts A at 1.2 and B at 0.3 the text ends up
                                // as the success text, then a line "A 1.2", then a line "B 0.3".
                                sb.AppendFormat("{0} {1}", userscriptUI.Name, userscriptUI.Version);
                            }

                            //show updated userscripts
                            App.ShowInfoBalloon(Resources.UserscriptsUpdatedSuccessCaption, sb.ToString());
                        }
                        //userscripts not updated
                        else
                        {
                            // An empty list still shows a balloon, so the user learns that the
                            // check ran and found nothing.
                            App.ShowInfoBalloon(Resources.UserscriptsUpdatedNotFoundCaption, Resources.UserscriptsUpdatesNotFoundText);
                        }
                    },
                    errorAction: (e) =>
                    {
                        // The failure object is cast with as, so anything that is not an Exception
                        // is passed on as null.
                        App.ShowErrorBalloon(Resources.UserscriptsUpdateErrorCaption, Resources.UserscriptsUpdateErrorText, e as Exception);
                    }
                    ));
            }
        }


        private ICommand _restoreDefaultUserscriptsConfigurationCommand;
        public ICommand RestoreDefaultUserscriptsConfigurationCommand
        {
            get
            {
                return _restoreDefaultUserscriptsConfigurationCommand ?? (_restoreDefaultUserscriptsConfigurationCommand = new DelegateCommand(
                    () =>
                    {
                        var result = App.ShowResteToDefaultsDialog();

                        // Only OK triggers the reset; any other answer leaves the installed
                        // scripts as they are.
                        if (result == MessageBoxResult.OK)
                        {
                            ServiceController.Instance.UserscriptController.RestoreDefaultUserscripts();
                        }
                    }));
            }
        }


        private ICommand _reloadUserscriptCommand;
        public ICommand ReloadUserscriptCommand
        {
            get
            {
                return _reloadUserscriptCommand ?? (_reloadUserscriptCommand = new DelegateCommand<UserscriptUI>(
                    (userscriptUI) =>
                    {
                        // Starts as OK so that the prompt below is the only step that can stop the
                        // reload.
                        var result = MessageBoxResult.OK;

                        if (!IsDebug)
                        {
                            result = MessageBox.Show(Resources.UserscriptReloadText, Resources.UserscriptReloadTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                        }

                        if (result == MessageBoxResult.OK)
                        {
							// The reload itself is left to the progress view model, shown as an
							// inner dialog with the Reload state and the script's name; no
							// controller method is called here.
							App.ShowInnerDialogView(new UserscriptInstallProgressViewModel(null, UserscriptInstallProgressViewModel.ProgressState.Reload, userscriptUI.Name), true);
                        }
                    }));
            }
        }



        private ICommand _editUserscriptCommand;
        public ICommand EditUserscriptCommand
        {
            get
            {
                return _editUserscriptCommand ?? (_editUserscriptCommand = new DelegateCommand<UserscriptUI>(
                    (userscript) =>
                    {
                        try
                        {
                            var userscriptEditDialog = new UserscriptEditDialog();
                            var userscriptEditDialogViewModel = new UserscriptEditDialogViewModel(userscript);

                            Window window = null;

                            // Minimum and initial sizes both come from InnerDialogSize, so the
                            // window opens at that size and cannot be shrunk below it. It is owned
                            // by the main window and kept topmost above other windows.
                            window = new Window()
                            {
                                Content = userscriptEditDialog,
                                DataContext = userscriptEditDialogViewModel,
                                MinHeight = userscriptEditDialogViewModel.InnerDialogSize.Height,
                                MinWidth = userscriptEditDialogViewModel.InnerDialogSize.Width,
                                Height = userscriptEditDialogViewModel.InnerDialogSize.Height,
                                Width = userscriptEditDialogViewModel.InnerDialogSize.Width,
                                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                                Owner = Application.Current.MainWindow,
                                Title = userscript.Name,
                                Topmost = true
                            };

                            // The helper is called once the native window handle exists, which is
                            // the point at which SourceInitialized is raised.
                            window.SourceInitialized += (x, y) =>
                            {
                                WindowHelper.OnSourceInitialized(window);
                            };


                            // Set before ShowDialog so the edit view model already holds its
                            // window while the dialog is open.
                            userscriptEditDialogViewModel.ParentWindow = window;


                            // Blocks until the edit window is closed, so the command returns only
                            // after editing ends.
                            window.ShowDialog();
                        }
                        catch (Exception e)
                        {
                            // Any exception from building or showing the window is logged with its
                            // message only, and the command then returns normally.
                            Logger.Error(Resources.UserscriptEditError, e.Message);
                        }
                    }));
            }
        }
    }
}
