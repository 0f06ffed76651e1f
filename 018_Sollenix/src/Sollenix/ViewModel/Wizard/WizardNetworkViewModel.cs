namespace Sollenix.ViewModel.Wizard
{
    #region

    using System.Windows;
    using System.Windows.Input;

    using Sollenix.Command;
    using Sollenix.Helpers;
    using Sollenix.UI.Properties;

    #endregion

    /// <summary>
    ///     Represents filtering HTTPS connections step viewmodel in wizard
    /// </summary>
    public class WizardNetworkViewModel : WizardStepViewModel
    {
        #region Fields

        private bool isCustomizeBlockVisible;

        private ICommand rejectCommand;

        private ICommand showBlockCustomizeCommand;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="wizardViewModel">
        ///     Parent <see cref="WizardViewModel" />
        /// </param>
        public WizardNetworkViewModel(WizardViewModel wizardViewModel)
            : base(wizardViewModel)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Checks if customize block is visible
        /// </summary>
        public bool IsCustomizeBlockVisible
        {
            get
            {
                return this.isCustomizeBlockVisible;
            }

            set
            {
                this.isCustomizeBlockVisible = value;
                // Raises the change notification so the bound customize block appears once the
                // show command sets this to true.
                this.OnPropertyChanged("IsCustomizeBlockVisible");
            }
        }

        /// <summary>
        ///     Gets step displayname
        /// </summary>
        public override string DisplayName
        {
            get
            {
                // Uses the runtime type name, so a subclass reports its own name.
                return this.GetType().Name;
            }
        }

        /// <summary>
        ///     Cancel filtering
        /// </summary>
        public ICommand RejectCommand => this.rejectCommand ?? (this.rejectCommand = new DelegateCommand(this.ShowReject));

        /// <summary>
        ///     Shows filtering HTTPS connections customize block
        /// </summary>
        public ICommand ShowBlockCustomizeCommand => this.showBlockCustomizeCommand
                                                     ?? (this.showBlockCustomizeCommand = new DelegateCommand(this.ShowBlockCustomize));

        #endregion

        #region Methods

        /// <summary>
        ///     Shows filtering HTTPS connections customize block
        /// </summary>
        private void ShowBlockCustomize()
        {
            this.IsCustomizeBlockVisible = true;
        }

        /// <summary>
        ///     Reject filtering HTTPS connections step
        /// </summary>
        private void ShowReject()
        {
            var result = MessageBoxHelper.MessageBoxShowTopmost(
                Resources.WizardNetworkConfirmationHeader,
                Resources.WizardNetworkConfirmationText,
                MessageBoxButton.YesNo,
                MessageBoxImage.Exclamation);

            // Any answer other than Yes, including closing the box, leaves the step and the wizard
            // unchanged.
            if (result != MessageBoxResult.Yes)
            {
                return;
            }

            // The flag is cleared before navigating so the following steps see filtering as
            // disabled.
            this.WizardViewModel.IsFilteringHttpsEnabled = false;

            // Skipping filtering also advances the wizard, so the user never has to press Next
            // separately.
            this.Navigator.NextCommand.Execute();
        }
        #endregion
    }
}
