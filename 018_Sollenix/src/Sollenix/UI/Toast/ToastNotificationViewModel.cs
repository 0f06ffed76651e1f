using System;
using System.Windows.Input;
using Sollenix.UI.Command;
using SolleNix.Utils.Wpf;

namespace Sollenix.UI.Toast
{
    /// <summary>
    /// View-model for the <see cref="ToastNotificationView"/>.
    /// </summary>
    public class ToastNotificationViewModel : ViewModelBase
    {
        /// <summary>
        /// All text and visibility properties read this field on each access. The action bar flag
        /// depends only on the primary action, and the primary button also needs non-null text.
        /// </summary>
        private readonly ToastNotification toastNotification;
        private readonly Action<ToastNotification> closeToastAction;

        /// <summary>
        /// Each command is built on first read and then cached, so every binding gets the same
        /// instance.
        /// </summary>
        private ICommand primaryActionCommand;
        private ICommand secondaryActionCommand;
        private ICommand closeCommand;

        /// <summary>
        /// Creates an instance of <see cref="ToastNotificationViewModel"/>.
        /// </summary>
        /// <param name="toastNotification">The toast notification instance.</param>
        /// <param name="closeToastAction">
        /// Action that invokes by the <see cref="CloseCommand"/> to close the toast notification.
        /// </param>
        public ToastNotificationViewModel(
            ToastNotification toastNotification,
            Action<ToastNotification> closeToastAction)
        {
            // Neither argument is checked here. A null notification throws on the first property
            // read, and a null close action throws on the first close.
            this.toastNotification = toastNotification;
            this.closeToastAction = closeToastAction;
        }

        /// <summary>
        /// Gets the <see cref="ToastNotification"/> instance.
        /// </summary>
        public ToastNotification ToastNotification => this.toastNotification;

        /// <summary>
        /// Gets the primary action command.
        /// </summary>
        public ICommand PrimaryActionCommand =>
            this.primaryActionCommand ?? (this.primaryActionCommand = new DelegateCommand(Execute));

        /// <summary>
        /// Gets the secondary action command.
        /// </summary>
        public ICommand SecondaryActionCommand =>
            this.secondaryActionCommand ?? (this.secondaryActionCommand = new DelegateCommand(ExecuteSecondary));

        /// <summary>
        /// Gets the close command.
        /// </summary>
        public ICommand CloseCommand => this.closeCommand ?? (this.closeCommand = new DelegateCommand(Close));

        /// <summary>
        /// Gets true if the action bar is visible, otherwise - false.
        /// </summary>
        public bool IsActionBarVisible => this.toastNotification.PrimaryAction != null;

        /// <summary>
        /// Gets the button text of the primary action,
        /// empty string if the <see cref="ToastNotification.PrimaryAction"/> is null.
        /// </summary>
        public string PrimaryActionText =>
            this.toastNotification.PrimaryAction != null ? this.toastNotification.PrimaryAction.Text : string.Empty;

        /// <summary>
        /// Gets true if the primary action button is visible,
        /// otherwise - false.
        /// </summary>
        public bool IsPrimaryActionVisible =>
            this.toastNotification.PrimaryAction?.Text != null;

        /// <summary>
        /// Gets button text of the secondary action,
        /// empty string if the <see cref="ToastNotification.SecondaryAction"/> is null.
        /// </summary>
        public string SecondaryActionText =>
            this.toastNotification.SecondaryAction != null ? this.toastNotification.SecondaryAction.Text : string.Empty;

        /// <summary>
        /// Gets true if the secondary action button is visible,
        /// otherwise - false.
        /// </summary>
        public bool IsSecondaryActionVisible => this.toastNotification.SecondaryAction != null;

        /// <summary>
        /// Gets the name of the form.
        /// </summary>
        public override string DisplayName => "PopupDialog";

        /// <summary>
        /// Closes the popup.
        /// </summary>
        private void Close()
        {
            // Every command ends here, so the caller's action, not this class, removes the toast.
            this.closeToastAction(this.toastNotification);
        }

        /// <summary>
        /// Executes the primary action command.
        /// </summary>
        private void Execute()
        {
            // A notification without a primary action still takes this path and only closes.
            if (this.toastNotification.PrimaryAction != null)
                this.toastNotification.PrimaryAction.Action();

            // If the action throws, this is not reached and the toast stays open.
            Close();
        }

        /// <summary>
        /// Executes the secondary action command.
        /// </summary>
        private void ExecuteSecondary()
        {
            // This follows the primary path: a missing action just closes, and a throwing action
            // leaves the toast open.
            if (this.toastNotification.SecondaryAction != null)
                this.toastNotification.SecondaryAction.Action();

            Close();
        }
    }
}
