/*
 * Protobuf enum of filter kinds with Unknown as the zero value an unset field decodes to; each
 * number is the wire code, so changing one alters how stored messages read.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum FilterType {
      [pbr::OriginalName("FilterType_unknown")] Unknown = 0,
      [pbr::OriginalName("FilterType_ad_blocker")] AdBlocker = 1,
      [pbr::OriginalName("FilterType_dns")] Dns = 2,
      [pbr::OriginalName("FilterType_custom")] Custom = 3,
      [pbr::OriginalName("FilterType_standard")] Standard = 4,
    }
}
