/*
 * Android step of the wizard that sets its start position to 23.35 seconds and its pause position
 * to 25.4 seconds, and inherits all other behaviour from WizardStepViewModel.
 */
namespace Sollenix.ViewModel.Wizard
{
    using System;

    public class WizardAndroidViewModel : WizardStepViewModel
    {
        #region Constructors

        public WizardAndroidViewModel(WizardViewModel wizardViewModel):base(wizardViewModel)
        {
        }

        #endregion Constructors

        #region public implemented properties

        public override TimeSpan StartPosition => TimeSpan.FromMilliseconds(23350);

        public override TimeSpan PausePosition => TimeSpan.FromMilliseconds(25400);
        #endregion public implemented properties
    }
}
