/*
 * Sets or changes the protection password, with an optional hand-off to a parental control
 * settings dialog. The NewPassword and NewPasswordConfirm setters recompute IsPasswordsEquals on
 * each change. Save checks that match again and then calls AccessController.SetPassword with the
 * old and new passwords, storing the result in IsPasswordValid. After a successful save it clears
 * all three fields and then either reloads the parent dialog or closes. CloseDialog either
 * notifies the parent dialog or navigates to AfterCloseScreen.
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
    public class PasswordProtectionViewModel : AppInitViewModelBase
    {
        private string newPassword;
        private string newPasswordConfirm;
        private ICommand closeCommand;
        private ICommand saveCommand;

        private bool isPasswordValid;

        /// <summary>
        /// Открывается после закрытия диалогового окна задания пароля 
        /// </summary>
        private string afterCloseScreen;

        private readonly ParentalControlSettingsDialogViewModel parentalControlSettingDialog;

        private string oldPassword;
        private bool isPasswordsEquals;
        public override string DisplayName => "PasswordProtectionViewModel";

        /// <summary>
        /// Intentionally empty; persisting happens through SaveCommand instead.
        /// </summary>
        public override void SaveChanges()
        {
            //ignored
        }

        public string AfterCloseScreen
        {
            get => afterCloseScreen;
            set => afterCloseScreen = value;
        }

        /// <summary>
        /// Skip raises no change notification, so set Skip before the view reads this text.
        /// </summary>
        public string CancelText => Skip ? Resources.SkipText : Resources.Cancel;

        public ICommand CloseCommand =>
            closeCommand ?? (closeCommand = new DelegateCommand(CloseDialog));

        public ICommand SaveCommand => saveCommand ?? (saveCommand = new DelegateCommand(Save));

        public string OldPassword
        {
            get => oldPassword;
            set => oldPassword = value;
        }

        public string NewPassword
        {
            get => newPassword;
            set
            {
                newPassword = value;
                CheckPasswordsEquals();
            }
        }

        public string NewPasswordConfirm
        {
            get => newPasswordConfirm;
            set
            {
                newPasswordConfirm = value;
                CheckPasswordsEquals();
            }
        }

        public bool IsPasswordsEquals
        {
            get => isPasswordsEquals;
            set => isPasswordsEquals = value;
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
        /// Read live from the access controller on each get, with no change notification of its
        /// own.
        /// </summary>
        public bool IsPasswordSet =>
            UI.Controllers.ServiceController.Instance.AccessController.IsPasswordSet;

        private bool pmSkip;

        public bool Skip
        {
            get => pmSkip;
            set => pmSkip = value;
        }

        private void Save()
        {
            // If the two inputs differ, for example "abc" and "abd", Save returns without calling
            // SetPassword. If both are null, string.Equals(null, null) is true and the save
            // proceeds.
            CheckPasswordsEquals();
            if (!IsPasswordsEquals)
            {
                return;
            }

            // A false result keeps every field intact so the user can correct the input, and the
            // view sees IsPasswordValid drop to false.
            IsPasswordValid = ServiceController.Instance.AccessController.SetPassword(OldPassword,
                    NewPassword);

            if (IsPasswordValid)
            {
                ClearPasswords();
                // With no parent dialog, a successful save closes through CloseDialog.
                if (parentalControlSettingDialog != null)
                {
                    parentalControlSettingDialog.Load();
                }
                else
                {
                    CloseDialog();
                }
            }
        }

        private void CheckPasswordsEquals()
        {
            // The comparison is ordinal and case-sensitive. Two nulls count as equal, but null and
            // "" do not.
            IsPasswordsEquals = string.Equals(NewPassword, NewPasswordConfirm);
            OnPropertyChanged("IsPasswordsEquals");
        }

        private void CloseDialog()
        {
            if (parentalControlSettingDialog != null)
            {
                parentalControlSettingDialog.OnCheckedForceSetPasswordCommand();
            }
            else
            {
                // A null or empty AfterCloseScreen means no navigation happens.
                if (!string.IsNullOrEmpty(afterCloseScreen))
                {
                    App.ShowView(afterCloseScreen);
                }
            }
        }

        private void ClearPasswords()
        {
            OldPassword = null;
            // Each of these setters re-runs CheckPasswordsEquals. Once both are null,
            // IsPasswordsEquals becomes true.
            NewPassword = null;
            NewPasswordConfirm = null;

            // An empty property name is the WPF convention for refreshing every binding. It is
            // needed here because the OldPassword setter raises no notification of its own.
            OnPropertyChanged(string.Empty);
        }
    }
}
