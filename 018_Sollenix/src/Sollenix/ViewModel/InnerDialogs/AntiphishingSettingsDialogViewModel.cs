/*
 * Backs the antiphishing settings dialog with two bound flags and two commands. Save copies the
 * flags into the Sollenix antiphishing filter and the antiphishing configuration, then shows the
 * main window view. Cancel shows that view without writing anything, so edits made in the dialog
 * are dropped. The flags are plain auto-properties that raise no change notifications, so their
 * values must be set before the view binds to them.
 */
using System.Windows.Input;
using Sollenix.Command;
using Sollenix.UI.Controllers;
using Sollenix.UI.Controllers.Interfaces;
using Sollenix.UI.Model;

namespace Sollenix.ViewModel.InnerDialogs
{
    public class AntiphishingSettingsDialogViewModel : ViewModelBase
    {
        public override string DisplayName { get; } = "InnerDialog_AntiPhishingSettingsTitle";

        public bool IsSollenixAntiphishingEnabled { get; set; }
        public bool NotifyAboutUnsafeRequest { get; set; }

        #region Commands

        private ICommand cancelCommand;
        /// <summary>
        /// Created on first read and then cached, so every binding gets the same command instance.
        /// </summary>
        public ICommand CancelCommand { get { return cancelCommand ?? (cancelCommand = new DelegateCommand(Cancel)); } }

        private ICommand saveCommand;
        public ICommand SaveCommand { get { return saveCommand ?? (saveCommand = new DelegateCommand(Save)); } }
        #endregion

        #region Private methods

        private void Save()
        {
            SaveChanges();

            App.ShowView(Constants.MAINWINDOW_VIEW);
        }

        private void Cancel()
        {
            App.ShowView(Constants.MAINWINDOW_VIEW);
        }

        private void SaveChanges()
        {
            // The named filter is looked up on each call and is assumed to exist for the Sollenix
            // name.
            ServiceController.Instance.ProtectionController.GetAntiphishingFilterByName(AntiphishingFilterNameUI.Sollenix).IsEnabled = IsSollenixAntiphishingEnabled;

            ServiceController.Instance.ProtectionController.GetAntiphishingFilterByName(AntiphishingFilterNameUI.Sollenix).IsEnabled = IsSollenixAntiphishingEnabled;

            ServiceController.Instance.ConfigurationController.AntiphishingConfiguration.NeedToShowUnsafeRequestBlocked = NotifyAboutUnsafeRequest;
        }

        #endregion
    }
}
