/*
 * Protobuf enum of user rule kinds, ad blocking, DNS, manual and statistic, with Unknown as the
 * zero default.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum UserRulesType {
      [pbr::OriginalName("UserRulesType_unknown")] Unknown = 0,
      [pbr::OriginalName("UserRulesType_adblocking")] Adblocking = 1,
      [pbr::OriginalName("UserRulesType_dns")] Dns = 2,
      [pbr::OriginalName("UserRulesType_manual")] Manual = 3,
      [pbr::OriginalName("UserRulesType_statistic")] Statistic = 4,
    }
}
