/*
 * Protobuf enum of methods for handling secure DNS traffic, with Unknown as the zero default.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum SecureDnsFilteringMethod {
      [pbr::OriginalName("SecureDnsFilteringMethod_unknown")] Unknown = 0,
      [pbr::OriginalName("SecureDnsFilteringMethod_filter_transparently")] FilterTransparently = 1,
      [pbr::OriginalName("SecureDnsFilteringMethod_redirect_to_chosen_dns_server")] RedirectToChosenDnsServer = 2,
      [pbr::OriginalName("SecureDnsFilteringMethod_do_h")] DoH = 3,
      /// <summary>
      /// Values run 0 to 5 without gaps, so a new method would take 6, leaving what existing
      /// numbers decode to unchanged.
      /// </summary>
      [pbr::OriginalName("SecureDnsFilteringMethod_plain1")] Plain1 = 4,
      [pbr::OriginalName("SecureDnsFilteringMethod_plain2")] Plain2 = 5,
    }
}
