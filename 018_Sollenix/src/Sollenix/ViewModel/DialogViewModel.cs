namespace Sollenix.ViewModel
{
    using System.Windows.Input;
    using SolleNix.Utils.UI.Wpf;
    using Sollenix.UI.Command;

    /// <summary>
    /// Base for dialog view models. Closing returns to the parent only when the parent is itself a
    /// dialog view model.
    /// </summary>
    public abstract partial class DialogViewModel : ViewModelBase
    {
        private readonly ViewModelBase m_ParentViewModel;

        private ICommand m_PreferredCommand;

        private ICommand m_CloseCommand;

        /// <summary>
        /// Commands are created on first read and the same instance is returned afterwards.
        /// </summary>
        public ICommand CloseCommand => m_CloseCommand ?? (m_CloseCommand = new DelegateCommand(Close));

        /// <summary>
        /// Constructor. 
        /// <param name="parentViewModel">Parent view model</param>
        /// </summary>
        protected DialogViewModel(ViewModelBase parentViewModel) : this(parentViewModel, true)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parentViewModel">Parent view model</param>
        /// <param name="forceDisposingUnusedInnerDialog">Force to dispose inner dialogs, if inner dialog model was not changed</param>
        protected DialogViewModel(ViewModelBase parentViewModel, bool forceDisposingUnusedInnerDialog) : base(forceDisposingUnusedInnerDialog)
        {
            this.m_ParentViewModel = parentViewModel;
        }

        /// <summary>
        /// The parent's view model.
        /// </summary>
        protected ViewModelBase ParentViewModel
        {
            get
            {
                return this.m_ParentViewModel;
            }
        }

        public ICommand PreferredCommand => m_PreferredCommand ?? (m_PreferredCommand = new DelegateCommand(Preferred));

        /// <summary>
        /// Actions, that will be executed in case close button is pressed
        /// </summary>
        protected virtual void NotPreferredAction()
        {
            // By default, the close button just closes the dialog; override to run other logic.
            this.Close();
        }

        protected virtual void Preferred()
        {
        }

        protected virtual void Close()
        {
            // The parent must not be null here. When it is a DialogViewModel subclass, its dialog
            // is shown again, stepping back to the outer dialog; otherwise nothing happens.
            var type = this.m_ParentViewModel.GetType();
            if (type.IsSubclassOf(typeof(DialogViewModel)))
            {
                base.ShowDialog(this.m_ParentViewModel);
            }
        }
    }
}
