/*
 * Drives a stepped parental control setup dialog over an ordered list of step view models. Forward
 * and back moves find the current step by DisplayName, swap in its neighbour and refresh the
 * bindings. Stepping past either end, or losing track of the current step, saves every step and
 * closes the dialog. Only a forward move past the last step turns parental control on. Any
 * exception while moving is logged and closes the dialog without the remaining saves.
 */
using System;
using System.Collections.Generic;
using Sollenix.Commons.Lang;
using Sollenix.UI.Controllers;

namespace Sollenix.ViewModel.InnerDialogs
{
    public class ParentalControlSettingsDialogViewModel : ViewModelBase
    {
        #region Properties

        private readonly List<AppInitViewModelBase> appInitities;
        private ViewModelBase activeMenuItem;
        private readonly MainWindowViewModel mainWindowViewModel;

        public override string DisplayName { get; } = "InnerDialog_ParentalControlSettingsTitle";

        public ViewModelBase ActiveMenuItem
        {
            get { return activeMenuItem; }

            private set
            {
                activeMenuItem = value;
                OnPropertyChanged("ActiveMenuItem");
            }
        }

        #endregion

        #region Initializers

        /// <summary>
        /// List order is the wizard order: password protection, then users, then the final step.
        /// Each step is given this dialog instance.
        /// </summary>
        private List<AppInitViewModelBase> InitializeMenu()
        {
            //Initialize vm, which need to init app
            PasswordProtectionViewModel passwordProtectionViewModel = new PasswordProtectionViewModel(this);
            ParentalControlUsersDialogViewModel parentalControlUsersDialogViewModel = new ParentalControlUsersDialogViewModel(this);
            ParentalControlSettingsFinalDialogViewModel parentalControlSettingsFinalDialogViewModel = new ParentalControlSettingsFinalDialogViewModel(this);

            List<AppInitViewModelBase> appInitWindowViewModels = new List<AppInitViewModelBase>
                {
                    passwordProtectionViewModel,
                    parentalControlUsersDialogViewModel,
                    parentalControlSettingsFinalDialogViewModel
                };

            return appInitWindowViewModels;
        }

        #endregion

        #region Menu changing

        internal void SubmitChangesAndMoveNext()
        {
            try
            {
                // Steps are matched by DisplayName, so the first step with an equal name wins. A
                // null ActiveMenuItem throws here and lands in the catch.
                var index = appInitities.FindIndex(e => e.DisplayName == ActiveMenuItem.DisplayName);

                if (index == -1)
                {
                    Logger.Error("Current active method not found. Move to main screen.");
                    SubmitChangesOnClosed();
                    return;
                }

                // With three steps, moving forward from index 2 (Count - 1) ends the wizard:
                // parental control is flagged on before all the steps save.
                if (index >= appInitities.Count - 1)
                {
                    Logger.Info("Last parental control settings step reached. Enabling parental control.");
                    ServiceController.Instance.ProtectionController.ProtectionStatus.IsParentalControlEnabled = true;
                    SubmitChangesOnClosed();
                    return;
                } else
                    index++;

                // Writes the field directly, bypassing the setter's single-property notification;
                // the empty-name notification below refreshes every binding instead.
                activeMenuItem = appInitities[index];

                OnPropertyChanged(string.Empty);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to move to next ParentalControlSettingsDialog step {0}.", StringUtils.FormatException(ex));

                // Clearing the inner dialog closes it even though the move failed.
                mainWindowViewModel.InnerDialogViewModel = null;
            }
        }

        internal void GetBackStep()
        {
            try
            {
                var index = appInitities.FindIndex(e => e.DisplayName == ActiveMenuItem.DisplayName);

                if (index == -1)
                {
                    Logger.Error("Current active method not found. Move to main screen.");

                    SubmitChangesOnClosed();
                    return;
                }

                // Backing out of the first step also saves all the steps before closing, as
                // finishing does, but does not set the parental control flag.
                if (index == 0)
                {
                    Logger.Info("First parental control settings step reached. Closing the dialog.");
                    SubmitChangesOnClosed();
                    return;
                } else
                    index--;

                activeMenuItem = appInitities[index];

                OnPropertyChanged(string.Empty);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to get back ParentalControlSettingsDialog step. {0}.", StringUtils.FormatException(ex));

                mainWindowViewModel.InnerDialogViewModel = null;
            }
        }

        internal void SubmitChangesOnClosed()
        {
            Logger.Info("Saving parental control settings.");

            // Saves run in wizard order. An exception from one step skips the later saves and the
            // dialog reset, and propagates to the caller.
            foreach (var appInitity in appInitities)
            {
                appInitity.SaveChanges();
            }

            mainWindowViewModel.InnerDialogViewModel = null;
        }

        #endregion
    }
}
