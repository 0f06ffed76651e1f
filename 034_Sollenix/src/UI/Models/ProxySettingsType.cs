/*
 * Protobuf enum of proxy setup modes, no proxy, the system default or manual entry; Unknown is
 * zero and the unset default.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum ProxySettingsType {
      [pbr::OriginalName("ProxySettingsType_unknown")] Unknown = 0,
      [pbr::OriginalName("ProxySettingsType_no_proxy")] NoProxy = 1,
      [pbr::OriginalName("ProxySettingsType_system_default")] SystemDefault = 2,
      [pbr::OriginalName("ProxySettingsType_manual")] Manual = 3,
    }
}
