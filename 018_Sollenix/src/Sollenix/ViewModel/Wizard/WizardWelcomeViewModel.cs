/*
 * The wizard's welcome step, whose window runs from 0 to 1100 ms; it keeps the inherited repeat
 * range, so repeating would cover that same 0–1100 ms span, and UseRepeat stays false.
 */
namespace Sollenix.ViewModel.Wizard
{
    public class WizardWelcomeViewModel : WizardStepViewModel
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public WizardWelcomeViewModel(WizardViewModel wizardViewModel)
            : base(wizardViewModel)
        {
        }
        public override System.TimeSpan StartPosition
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return System.TimeSpan.FromMilliseconds(0);
            }
        }
        public override System.TimeSpan PausePosition
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The step pauses at 1.1 seconds after its start at zero.
                return System.TimeSpan.FromMilliseconds(1100);
            }
        }
    }
}
