/*
 * A wizard step that, each time it is shown, turns on the social filter of the wizard view model
 * it holds, and reports fixed start and pause positions as time spans.
 */
namespace Sollenix.ViewModel.Wizard
{
    using System;

    /// <summary>
    /// The wizard widget view model.
    /// </summary>
    public class WizardWidgetViewModel : WizardStepViewModel
    {
        #region Fields

        private readonly WizardViewModel wizardViewModel;

        #endregion

        #region Protected methods

        /// <inheritdoc />
        protected override void OnShow(bool firstTime)
        {
            // This runs on every show, because the firstTime flag is not checked.
            this.wizardViewModel.IsSocialFilterEnabled = true;
        }

        #endregion

        #region Public properties

        /// <inheritdoc />
        public override TimeSpan StartPosition
        {
            get
            {
                return TimeSpan.FromMilliseconds(6130d);
            }
        }

        /// <inheritdoc />
        public override TimeSpan PausePosition
        {
            get
            {
                // This lies 1970 ms after the start position of 6130 ms.
                return TimeSpan.FromMilliseconds(8100d);
            }
        }

        #endregion
    }
}
