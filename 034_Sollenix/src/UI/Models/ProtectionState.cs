/*
 * Protobuf enum of protection states: settled ones such as Enabled and Disabled, in-progress ones
 * such as Enabling, Restarting or ApplyingSettings, and Error.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum ProtectionState {
      [pbr::OriginalName("ProtectionState_unknown")] Unknown = 0,
      [pbr::OriginalName("ProtectionState_enabled")] Enabled = 1,
      [pbr::OriginalName("ProtectionState_enabling")] Enabling = 2,
      [pbr::OriginalName("ProtectionState_disabled")] Disabled = 3,
      [pbr::OriginalName("ProtectionState_disabling")] Disabling = 4,
      [pbr::OriginalName("ProtectionState_error")] Error = 5,
      [pbr::OriginalName("ProtectionState_restarting")] Restarting = 6,
      /// <summary>
      /// There is no 7; ApplyingSettings is 8, so an incoming 7 stays an unnamed value and matches
      /// no member in a switch.
      /// </summary>
      [pbr::OriginalName("ProtectionState_applying_settings")] ApplyingSettings = 8,
      [pbr::OriginalName("ProtectionState_stop_protection_requested")] StopProtectionRequested = 9,
      [pbr::OriginalName("ProtectionState_attempt_to_stop_protection")] AttemptToStopProtection = 10,
    }
}
