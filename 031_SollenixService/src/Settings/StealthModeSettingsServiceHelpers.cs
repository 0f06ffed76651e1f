/*
 * Pairs a test that reads whether one tracking option is on in a StealthModeSettings object with a
 * callback that receives a bool, so the enclosing service can keep both together as one unit.
 */
using System;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Settings;

public partial class StealthModeSettingsService
{
    private class OptionUpdater
    {
        internal OptionUpdater(Func<StealthModeSettings, bool> isTrackingOptionEnabledFunction, Action<bool> onOptionStatusChangedAction)
        {
            IsTrackingOptionEnabledFunction = isTrackingOptionEnabledFunction;
            OnOptionStatusChangedAction = onOptionStatusChangedAction;
        }

        internal Func<StealthModeSettings, bool> IsTrackingOptionEnabledFunction { get; private set; }

        internal Action<bool> OnOptionStatusChangedAction { get; private set; }
    }
}
