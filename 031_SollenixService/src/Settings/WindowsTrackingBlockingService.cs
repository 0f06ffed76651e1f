/*
 * Maps each Windows tracking switch of the stealth mode settings to the registry entries it
 * controls, and writes those entries only when the switch flips between the previous and the new
 * protection settings. The constructor builds one wrapper per switch. Each wrapper pairs a reader
 * over StealthModeSettings with an action that calls Apply on a fixed set of entries.
 * ApplyWindowsTrackingSettings compares the two settings for each wrapper and runs the action with
 * the new state. Apply turns each entry into a value for that state, then writes or deletes it and
 * logs each outcome.
 */
namespace Sollenix.Service.Settings
{
    using System;
    using System.Collections.Generic;

    using Sollenix.Commons;
    using Sollenix.Global.Model.Settings;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Windows;

    /// <summary>
    /// Turns the Windows tracking options of the stealth mode settings into the registry values that
    /// block (or restore) Windows telemetry, the advertising id, Defender sample submission, the WAP
    /// push service and Recall. Written from its interface, the option wrapper and the registry data
    /// classes beside it, and the Constants.WINDOWS_TRACKING_* keys (not in the first commit).
    /// </summary>
    public class WindowsTrackingBlockingService : IWindowsTrackingBlockingService
    {
        /// <summary>
        /// Holds five wrappers, and their order is the order of the registry writes within one
        /// call.
        /// </summary>
        private readonly List<WindowsTrackingBlockingOptionWrapper> options;

        public WindowsTrackingBlockingService()
        {
            // Telemetry touches three entries and the WAP push service two, the others one each.
            // The Start entries carry a value for both states, so turning such a switch off writes
            // the automatic start value back.
            options = new List<WindowsTrackingBlockingOptionWrapper>
            {
                new WindowsTrackingBlockingOptionWrapper(s => s.DisableWindowsTelemetry, disabled => Apply(disabled,
                    new WindowsTrackingRegistryData(Constants.WINDOWS_TRACKING_DATA_COLLECTION, Constants.WINDOWS_TRACKING_ALLOW_TELEMETRY, 0),
                    new WindowsTrackingRegistryData(Constants.WINDOWS_TRACKING_DATA_COLLECTION_CURRENT_VERSION, Constants.WINDOWS_TRACKING_ALLOW_TELEMETRY, 0),
                    new WindowsTrackingRegistryData(Constants.WINDOWS_TRACKING_DIAG_TRACK, Constants.WINDOWS_TRACKING_START,
                        Constants.WINDOWS_TRACKING_START_MANUAL, Constants.WINDOWS_TRACKING_START_AUTOMATIC))),
                new WindowsTrackingBlockingOptionWrapper(s => s.TurnOffAdvertisingId, disabled => Apply(disabled,
                    new WindowsTrackingRegistryData(Constants.WINDOWS_TRACKING_ADVERTISING_INFO, Constants.WINDOWS_TRACKING_DISABLED_BY_GROUP_POLICY, 1))),
                new WindowsTrackingBlockingOptionWrapper(s => s.DisableWindowsDefender, disabled => Apply(disabled,
                    new WindowsTrackingRegistryData(Constants.WINDOWS_TRACKING_WINDOWS_DEFENDER_SPYNET, Constants.WINDOWS_TRACKING_SUBMIT_SAMPLES_CONSENT, 2))),
                new WindowsTrackingBlockingOptionWrapper(s => s.DisableWAPPushMessageRoutingService, disabled => Apply(disabled,
                    new WindowsTrackingRegistryData(Constants.WINDOWS_TRACKING_PUSH_SVC, Constants.WINDOWS_TRACKING_START,
                        Constants.WINDOWS_TRACKING_START_MANUAL, Constants.WINDOWS_TRACKING_START_AUTOMATIC),
                    new WindowsTrackingRegistryData(Constants.WINDOWS_TRACKING_PUSH_SVC_ALTERNATIVE, Constants.WINDOWS_TRACKING_START,
                        Constants.WINDOWS_TRACKING_START_MANUAL, Constants.WINDOWS_TRACKING_START_AUTOMATIC))),
                new WindowsTrackingBlockingOptionWrapper(s => s.DisableWindowsRecall, disabled => Apply(disabled,
                    new WindowsTrackingRegistryData(Constants.WINDOWS_TRACKING_WINDOWS_RECALL, Constants.WINDOWS_TRACKING_RECALL_VALUE_NAME,
                        Constants.WINDOWS_TRACKING_RECALL_DISABLED, Constants.WINDOWS_TRACKING_RECALL_ENABLED)))
            };
        }

        /// <see cref="IWindowsTrackingBlockingService.ApplyWindowsTrackingSettings"/>
        public void ApplyWindowsTrackingSettings(ProtectionSettings newProtectionSettings, ProtectionSettings previousProtectionSettings)
        {
            // Only a change is acted on. If previous and new are both true, nothing is written
            // again, so a value altered outside the service is not put back on a repeated apply.
            foreach (var option in options)
            {
                var isEnabled = IsEnabled(option, newProtectionSettings);
                // Example: with previous settings null and DisableWindowsRecall true in the new
                // ones, false is compared against true, so the Recall action runs with true and
                // writes the disabled value. With null previous and false new, false is compared
                // against false and nothing is written.
                if (isEnabled != IsEnabled(option, previousProtectionSettings))
                {
                    option.OnOptionStatusChangedAction(isEnabled);
                }
            }
        }

        private static bool IsEnabled(WindowsTrackingBlockingOptionWrapper option, ProtectionSettings protectionSettings)
        {
            // A null settings object or a null StealthModeSettings counts as the switch being off,
            // so the first apply, with no previous settings, acts only on switches that are on.
            return protectionSettings?.StealthModeSettings != null && option.IsTrackingOptionEnabledFunction(protectionSettings.StealthModeSettings);
        }

        /// <summary>
        /// Writes the blocking value of each entry, or its value with tracking on; an entry without
        /// the latter has its value deleted, as the uninstaller (019) restores them.
        /// </summary>
        private static void Apply(bool isTrackingDisabled, params WindowsTrackingRegistryData[] registryData)
        {
            // Entries are handled one by one. A failure on one is logged and the loop moves on, so
            // a switch can end up partly applied.
            foreach (var data in registryData)
            {
                try
                {
                    var value = data.GetValueData(isTrackingDisabled);
                    // The log line comes before the registry call, so it also appears for writes
                    // that then fail.
                    Logger.Info("Windows tracking {0}\\{1} = {2}", data.Key, data.ValueName, value ?? "(deleted)");
                    if (value == null)
                    {
                        RegistryUtils.DeleteValueIfNeeded(data.Key, data.ValueName);
                    }
                    else
                    {
                        RegistryUtils.SetValue(data.Key, data.ValueName, value);
                    }
                }
                catch (Exception ex)
                {
                    // QuietWarn keeps the exception in the log and nothing is rethrown, so
                    // ApplyWindowsTrackingSettings itself does not throw on a registry error.
                    Logger.QuietWarn(ex, "Cannot write Windows tracking registry value {0}\\{1}", data.Key, data.ValueName);
                }
            }
        }
    }
}
