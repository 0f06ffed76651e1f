/*
 * Protobuf enum naming which notification was shown, VPN, assistant or trial, with Unknown as the
 * zero default for an unset field.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum NotifyShownType {
      [pbr::OriginalName("NotifyShownType_unknown")] Unknown = 0,
      [pbr::OriginalName("NotifyShownType_vpn")] Vpn = 1,
      [pbr::OriginalName("NotifyShownType_assistant")] Assistant = 2,
      [pbr::OriginalName("NotifyShownType_trial")] Trial = 3,
    }
}
