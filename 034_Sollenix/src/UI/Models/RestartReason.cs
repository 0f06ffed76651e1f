/*
 * Protobuf enum of reasons reported for a restart: settings and feature toggles, filtering that
 * failed to start or stop, and network adapter changes.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum RestartReason {
      /// <summary>
      /// Unknown is zero, the value an unset reason field decodes to.
      /// </summary>
      [pbr::OriginalName("RestartReason_unknown")] Unknown = 0,
      /// <summary>
      /// Values 2 to 9 come in enabled and disabled pairs, not always adjacent: DnsProtection uses
      /// 2 and 3, but AdblockingEnabled is 4 and AdblockingDisabled is 7.
      /// </summary>
      [pbr::OriginalName("RestartReason_settingsChanged")] SettingsChanged = 1,
      [pbr::OriginalName("RestartReason_dnsProtectionEnabled")] DnsProtectionEnabled = 2,
      [pbr::OriginalName("RestartReason_dnsProtectionDisabled")] DnsProtectionDisabled = 3,
      [pbr::OriginalName("RestartReason_adblockingEnabled")] AdblockingEnabled = 4,
      [pbr::OriginalName("RestartReason_trackingProtectionEnabled")] TrackingProtectionEnabled = 5,
      [pbr::OriginalName("RestartReason_annoyancesBlockingEnabled")] AnnoyancesBlockingEnabled = 6,
      [pbr::OriginalName("RestartReason_adblockingDisabled")] AdblockingDisabled = 7,
      [pbr::OriginalName("RestartReason_trackingProtectionDisabled")] TrackingProtectionDisabled = 8,
      [pbr::OriginalName("RestartReason_annoyancesBlockingDisabled")] AnnoyancesBlockingDisabled = 9,
      /// <summary>
      /// From 10 on the reasons name problems or state changes in filtering and the adapter;
      /// numbers run without gaps up to 17, so a new reason would take 18 and leave existing codes
      /// as they are.
      /// </summary>
      [pbr::OriginalName("RestartReason_something_went_wrong_after_applying_settings")] SomethingWentWrongAfterApplyingSettings = 10,
      [pbr::OriginalName("RestartReason_adapter_name_was_not_found")] AdapterNameWasNotFound = 11,
      [pbr::OriginalName("RestartReason_filtering_needs_to_be_restarted")] FilteringNeedsToBeRestarted = 12,
      [pbr::OriginalName("RestartReason_filtering_was_stopped_automatically")] FilteringWasStoppedAutomatically = 13,
      [pbr::OriginalName("RestartReason_filtering_didnt_start")] FilteringDidntStart = 14,
      [pbr::OriginalName("RestartReason_filtering_didnt_stop")] FilteringDidntStop = 15,
      [pbr::OriginalName("RestartReason_adapter_became_not_available")] AdapterBecameNotAvailable = 16,
      [pbr::OriginalName("RestartReason_filtering_shutting_down")] FilteringShuttingDown = 17,
    }
}
