/*
 * Sets or changes the parental-control password stored through the client settings service. The
 * setters for the new password and its confirmation re-run the length and equality checks and
 * raise change notifications, so bound warnings update as the user types. Preferred validates in a
 * fixed order: the old password against the stored one (only when a password already exists), then
 * the length, then equality. It writes the new password only if every check passes. It then either
 * advances the dialog chain or closes, first opening the parental-control settings tab when asked
 * to.
 */
using System;
using Sollenix.Global.Localization;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using SolleNix.Utils.Lang;
using AbstractNotifyPropertyChanged = SolleNix.Utils.Wpf.AbstractNotifyPropertyChanged;
using SolleNix.Utils.UI.Wpf;

namespace Sollenix.ViewModel.Dialogs
{
    /// <summary>
    /// Dialog for setting/change password in "Parental control" settings
    /// </summary>
    public class PasswordProtectionDialogViewModel : DialogViewModel
    {
        private readonly IClientSettingsService _settingsService;
        /// <summary>
        /// Read only when there is no DialogChain; with a chain, the chain decides what follows.
        /// </summary>
        private readonly bool _needShowSettingsAfterPasswordSet;
        private bool _isPasswordValid;
        private bool _isPasswordsRightLength;
        private string _oldPassword;
        private string _newPasswordConfirm;
        private bool _isPasswordsEquals;
        private string _newPassword;

        #region Constructors

        /// <summary>
        /// The three password fields start as empty strings so the Length reads in the checks never
        /// run on null before the user types. Both flags start true so no warning shows when the
        /// dialog opens.
        /// </summary>
        public PasswordProtectionDialogViewModel(IClientSettingsService settingsService, ViewModelBase parentViewModel = null, DialogChain dialogChain = null, bool needShowSettingsAfterPasswordSet = false) : base(parentViewModel, dialogChain)
        {
            _newPassword = string.Empty;
            _newPasswordConfirm = string.Empty;
            _oldPassword = string.Empty;

            _settingsService = settingsService;
            _needShowSettingsAfterPasswordSet = needShowSettingsAfterPasswordSet;
            IsPasswordsEquals = true;
            IsPasswordValid = true;
        }


        #endregion

        #region AbstractDialogViewModel members

        public override string DisplayName => "PasswordProtectionSettings";

        public override void SaveChanges()
        {

        }

        /// <summary>
        /// Saves new password to <see cref="Sollenix.UI.Model.ParentalControlSettingsUI" />
        /// </summary>
        protected override void Preferred()
        {
            // When no password is stored yet, OldPassword is ignored, so a first-time set needs
            // only the new password and its confirmation.
            if (IsPasswordSet)
            {
                string currentPassword = _settingsService.ProtectionSettingsUI.ParentalControlSettings.Password;
                // For example, a stored "abc123" with OldPassword left empty gives false. The
                // setter raises IsPasswordValid, and the method returns without saving.
                IsPasswordValid = string.Equals(currentPassword, OldPassword);
                if (!IsPasswordValid)
                {
                    return;
                }
            }

            // A zero-length new password counts as the right length. If both new fields are empty,
            // every check passes, an empty string is written, and IsPasswordSet then reads false.
            if (!CheckPasswordLength())
            {
                return;
            }

            if (!CheckPasswordsEquality())
            {
                return;
            }

            _settingsService.ProtectionSettingsUI.ParentalControlSettings.Password = NewPassword;

            // With a chain, the dialog does not call Close itself here.
            if (DialogChain != null)
            {
                DialogChain.NextStep();
            }
            else
            {
                if (_needShowSettingsAfterPasswordSet)
                {
                    App.ShowSettingsTab("SettingsParentalControl");
                }

                Close();
            }
        }

        #endregion


        #region Public properties

        /// <summary>
        /// "Old password, required" text field value
        /// </summary>
        public string OldPassword
        {
            get
            {
                return _oldPassword;
            }
            set
            {
                // No notification and no check here; the value is only read when Preferred
                // compares it with the stored password.
                _oldPassword = value;
            }
        }

        /// <summary>
        /// NewPassword text field title value
        /// </summary>
        public string NewPasswordTitle => $@"{Resources.PasswordProtectionDialogNewPassword} ({string.Format(DeclensionUtils.ChooseDeclensionForNumber(6L, Localization.ApplicationLanguage, new[] { Resources.MinimumSymbolNumberDemandedSingular, Resources.MinimumSymbolNumberDemandedDual, Resources.MinimumSymbolNumberDemandedPlural }), 6)})";

        /// <summary>
        /// "New password, required" text field value
        /// </summary>
        public string NewPassword
        {
            get
            {
                return _newPassword;
            }
            set
            {
                // Both checks run because the new password takes part in both rules. Each check
                // raises its own full refresh.
                _newPassword = value;
                CheckPasswordsEquality();
                CheckPasswordLength();
            }
        }

        /// <summary>
        /// "Confirm new password, required" text field value
        /// </summary>
        public string NewPasswordConfirm
        {
            get
            {
                return _newPasswordConfirm;
            }
            set
            {
                // Only equality is re-checked, since the length rule applies to NewPassword alone.
                _newPasswordConfirm = value;
                CheckPasswordsEquality();
            }
        }

        /// <summary>
        /// Flag indicate that passwords fields are equals
        /// </summary>
        public bool IsPasswordsEquals
        {
            get
            {
                return _isPasswordsEquals;
            }
            set
            {
                // Raises nothing itself; the empty-name notification in CheckPasswordsEquality
                // refreshes bindings to this flag.
                _isPasswordsEquals = value;
            }
        }

        /// <summary>
        /// Flag indicate that "Old password" is valid
        /// </summary>
        public bool IsPasswordValid
        {
            get
            {
                return _isPasswordValid;
            }
            set
            {
                _isPasswordValid = value;
                OnPropertyChanged("IsPasswordValid");
            }
        }

        /// <summary>
        /// Flag indicate that passwords length are right
        /// </summary>
        public bool IsPasswordsRightLength
        {
            get
            {
                // The getter recomputes from NewPassword on every read, so a value given through
                // the setter does not survive the next read. For example, a length of 3 gives
                // false, while 0 or 6 give true.
                _isPasswordsRightLength = NewPassword.Length >= 6 || NewPassword.Length == 0;
                return _isPasswordsRightLength;
            }
            set
            {
                _isPasswordsRightLength = value;
                OnPropertyChanged("IsPasswordsRightLength");
            }
        }

        /// <summary>
        /// "NewPassword" will be short warning text value
        /// </summary>
        public string PasswordTooShortWarning => string.Format(DeclensionUtils.ChooseDeclensionForNumber(6L, Localization.ApplicationLanguage, new[] { Resources.PasswordProtectionDialogPasswordTooShortSingular, Resources.PasswordProtectionDialogPasswordTooShortDual, Resources.PasswordProtectionDialogPasswordTooShortPlural }), 6);

        /// <summary>
        /// Flag indicate that password is already present in settings
        /// </summary>
        public bool IsPasswordSet => !string.IsNullOrEmpty(_settingsService.ProtectionSettingsUI.ParentalControlSettings.Password);

        #endregion

        #region Private Methods


        /// <summary>
        /// Checks password length and sets <see cref="IsPasswordsRightLength"/>
        /// </summary>
        private bool CheckPasswordLength()
        {
            // The minimum of 6 matches the 6 passed into PasswordTooShortWarning and
            // NewPasswordTitle, so the text and the rule must change together.
            IsPasswordsRightLength = (NewPassword.Length >= 6 || NewPassword.Length == 0);
            // By the INotifyPropertyChanged convention, an empty property name tells bindings that
            // every property may have changed.
            OnPropertyChanged(string.Empty);
            return IsPasswordsRightLength;
        }

        /// <summary>
        /// Checks, is passwords the same, and notify about it
        /// </summary>
        private bool CheckPasswordsEquality()
        {
            // The static string.Equals compares ordinally and is case-sensitive. It treats two
            // nulls as equal and never throws on null.
            IsPasswordsEquals = string.Equals(NewPassword, NewPasswordConfirm);
            OnPropertyChanged(string.Empty);
            return IsPasswordsEquals;
        }
        #endregion
    }
}
