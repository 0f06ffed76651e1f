namespace Sollenix.Service.Settings
{
    using System;

    using Sollenix.Global.Model.Settings;

    /// <summary>
    /// The windows tracking blocking option wrapper.
    /// </summary>
    internal class WindowsTrackingBlockingOptionWrapper
    {
        /// <summary>
        /// Gets the is tracking option enabled function.
        /// </summary>
        internal Func<StealthModeSettings, bool> IsTrackingOptionEnabledFunction { get; private set; }

        /// <summary>
        /// Gets the on option status changed action.
        /// </summary>
        internal Action<bool> OnOptionStatusChangedAction { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsTrackingBlockingOptionWrapper"/> class.
        /// </summary>
        /// <param name="isTrackingOptionEnabledFunction">
        /// The is tracking option enabled function.
        /// </param>
        /// <param name="onOptionStatusChangedAction">
        /// The on option status changed action.
        /// </param>
        internal WindowsTrackingBlockingOptionWrapper(
            Func<StealthModeSettings, bool> isTrackingOptionEnabledFunction,
            Action<bool> onOptionStatusChangedAction)
        {
            // The predicate reads a tracking option from the stealth mode settings; it is stored
            // as given, so a null delegate is only noticed when a caller invokes it.
            this.IsTrackingOptionEnabledFunction = isTrackingOptionEnabledFunction;
            // The action receives the new on or off state of the option; pairing it with the
            // predicate lets a caller compare and react to one option at a time.
            this.OnOptionStatusChangedAction = onOptionStatusChangedAction;
        }
    }
}
