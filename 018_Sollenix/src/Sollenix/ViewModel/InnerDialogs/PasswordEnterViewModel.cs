/*
 * Prompts for a password before a guarded action runs. The caller sets AccessActionType, which
 * picks the cause text shown in the dialog and the action to take. EnterPasswordCommand checks
 * Password with the access controller and stores the outcome in IsPasswordValid. Only on success
 * does it run the action: Settings opens an inner dialog, and both close types call App.CloseApp
 * with different flags.
 */
#region

using System;
using System.Windows.Input;
using Sollenix.Command;
using Sollenix.UI.Controllers;
using Sollenix.UI.Properties;

#endregion

namespace Sollenix.ViewModel.InnerDialogs
{
    public class PasswordEnterViewModel : ViewModelBase
    {
        /// <summary>
        /// Drives both the PasswordEnterCause text and the branch that EnterPasswordCommand takes,
        /// so it must be set before the command executes.
        /// </summary>
        private AccessActionType accessActionType;
        private bool isPasswordValid;
        private ICommand closeCommand;

        private ICommand enterPasswordCommand;

        private string password;
        public override string DisplayName => "PasswordEnterViewModel";

        public string Password
        {
            get => password;
            set => password = value;
        }

        public AccessActionType AccessActionType
        {
            get => accessActionType;
            set
            {
                accessActionType = value;
                // Notifies PasswordEnterCause rather than this property, because the view shows
                // the derived text.
                OnPropertyChanged("PasswordEnterCause");
            }
        }

        public string PasswordEnterCause
        {
            get
            {
                // Close and CloseWithoutStop share one text. Any other value yields an empty
                // string here, while the command throws for the same value.
                switch (accessActionType)
                {
                    case AccessActionType.Settings:
                        return Resources.PasswordEnterDialogCauseSettings;
                    case AccessActionType.Close:
                    case AccessActionType.CloseWithoutStop:
                        return Resources.PasswordEnterDialogCauseClose;
                    default:
                        return string.Empty;
                }
            }
        }

        public bool IsPasswordValid
        {
            get => isPasswordValid;
            set
            {
                isPasswordValid = value;
                OnPropertyChanged("IsPasswordValid");
            }
        }

        /// <summary>
        /// Закрывает диалоговое окно
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                // Built once and cached. It closes the application's main window, not a window
                // owned by this view model.
                return closeCommand ??
                       (closeCommand = new DelegateCommand(() => System.Windows.Application.Current.MainWindow.Close()));
            }
        }

        public ICommand EnterPasswordCommand
        {
            get
            {
                return enterPasswordCommand ??
                       (enterPasswordCommand = new DelegateCommand(() =>
                       {
                           // Assigned even when the check fails, so the view is notified of a
                           // false result before the early return.
                           IsPasswordValid = ServiceController.Instance.AccessController.CheckPassword(Password);
                           if (!IsPasswordValid)
                           {
                               return;
                           }

                           switch (accessActionType)
                           {
                               case AccessActionType.Settings:
                                   App.ShowInnerDialogView(null, true);
                                   break;
                               case AccessActionType.Close:
                                   // Close passes true and CloseWithoutStop passes false; this
                                   // flag is the only difference between the two branches.
                                   App.CloseApp(true);
                                   break;
                               case AccessActionType.CloseWithoutStop:
                                   App.CloseApp(false);
                                   break;
                               default:
                                   // This is reached only after a correct password, for any value
                                   // outside the three handled cases.
                                   throw new ArgumentException(string.Format(Resources.AccessActionTypeIsWrong,
                                       accessActionType));
                           }
                       }));
            }
        }
    }
}
