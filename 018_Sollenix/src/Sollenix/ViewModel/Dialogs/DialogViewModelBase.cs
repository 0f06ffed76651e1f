using System.Windows.Input;
using Sollenix.Command;
using Sollenix.UI.Properties;

namespace Sollenix.ViewModel.Dialogs
{
    /// <summary>
    /// The base class for support MVVM for models dialogs.
    /// </summary>
    public abstract class DialogViewModelBase : ViewModelBase
    {
        /// <summary>
        /// The result of dialogs
        /// </summary>
        protected bool? m_DialogResult;
        /// <summary>
        /// Created lazily on first read and then cached, so every binding gets the same command
        /// instance.
        /// </summary>
        private ICommand _okCommand;
        private ICommand _closeCommand;

        /// <summary>
        ///  Get a string title for window
        /// </summary>
        public abstract string WindowCaption { get; }

        /// <summary>
        /// Gets the caption of the "OK" button.
        /// </summary>
        public virtual string OkButtonText => Resources.DialogsOkButtonText;

        /// <summary>
        /// Gets the caption of the "Close" button.
        /// </summary>
        public virtual string CloseButtonText => Resources.DialogsCloseButtonText;

        /// <summary>
        /// Gets whether to show the button panel.
        /// </summary>
        public virtual bool IsButtonPanelVisible => true;

        /// <summary>
        /// Gets or sets the result of the dialog.
        /// </summary>
        public bool? DialogResult
        {
            get => m_DialogResult;
            // Raises a change notice even when the value is the same, so a view bound to
            // DialogResult hears each OK or Close press.
            set
            {
                m_DialogResult = value;
                OnPropertyChanged(nameof(DialogResult));
            }
        }

        /// <summary>
        /// Gets command that handels OK button from common dialog.
        /// </summary>
        public virtual ICommand OkCommand
        {
            get
            {
                // Derived classes that override OkCommand bypass this cache and HandleOkCommand
                // unless they call them.
                return _okCommand ??
                    (_okCommand = new DelegateCommand(HandleOkCommand));
            }
        }

        /// <summary>
        /// Gets command that handels Close button from common dialog.
        /// </summary>
        public virtual ICommand CloseCommand
        {
            get
            {
                return _closeCommand ??
                    (_closeCommand = new DelegateCommand(HandleCloseCommand));
            }
        }

        /// <summary>
        /// Perform some action on closing in Ok case.
        /// </summary>
        protected virtual void HandleOkCommand()
        {
            // True marks acceptance; a view watching DialogResult can close the window on any
            // non-null value.
            DialogResult = true;
        }

        /// <summary>
        /// Perform some action on closing in Close case.
        /// </summary>
        protected virtual void HandleCloseCommand()
        {
            // False marks dismissal, distinct from null, which means the dialog has no result yet.
            DialogResult = false;
        }
    }
}
