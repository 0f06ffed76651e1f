/*
 * Base for wizard step view models: each step defines a time window through StartPosition and
 * PausePosition and reacts when it becomes active. Setting Active to true, when it was false,
 * calls OnShow with a flag that is true only on the first activation, so subclasses can do
 * one-time setup there. The repeat range defaults to the same start-to-pause window unless a
 * subclass overrides it. Navigator comes from the owning wizard.
 */
namespace Sollenix.ViewModel.Wizard
{
    public abstract class WizardStepViewModel : DialogViewModel
    {
        private bool active;
        private bool isFirstShow;
        private readonly WizardViewModel wizardViewModel;
        private bool useRepeat;

        public abstract System.TimeSpan StartPosition { get; }
        public abstract System.TimeSpan PausePosition { get; }

        /// <summary>
        /// The base view model gets no parent and no dialog chain. isFirstShow starts true so the
        /// first activation is reported to OnShow, and UseRepeat starts false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected WizardStepViewModel(WizardViewModel wizardViewModel)
            : base((Sollenix.ViewModel.ViewModelBase) null, (DialogChain) null)
        {
            isFirstShow = true;
            this.wizardViewModel = wizardViewModel;
            UseRepeat = false;
        }
        public WizardViewModel WizardViewModel
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return wizardViewModel;
            }
        }
        public Sollenix.Helpers.Navigator Navigator
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return wizardViewModel.Navigator;
            }
        }
        /// <summary>
        /// By default the repeat range is the step's own window, so overriding StartPosition also
        /// moves this unless a subclass overrides it too.
        /// </summary>
        public virtual System.TimeSpan RepeatStartPosition
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return StartPosition;
            }
        }
        public virtual System.TimeSpan RepeatStopPosition
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return PausePosition;
            }
        }
        public bool UseRepeat
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return useRepeat;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            protected set
            {
                useRepeat = value;
            }
        }

        public bool Active
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return active;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Only a false-to-true change calls OnShow, so setting true twice runs it once;
                // going inactive just clears the flag with no hook.
                if (active != value)
                {
                    active = value;
                    if (active)
                    {
                        OnShow(isFirstShow);
                        // Cleared after OnShow returns, so OnShow sees true exactly once; if
                        // OnShow throws, the next activation still reports a first show.
                        isFirstShow = false;
                    }
                }
                // Raised on every assignment, even when the value did not change.
                OnPropertyChanged("Active");
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void OnShow(bool firstTime)
        {
        }

        public override string DisplayName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Each step's name is its runtime class name, e.g. "WizardWelcomeViewModel".
                return GetType().Name;
            }
        }
    }
}
