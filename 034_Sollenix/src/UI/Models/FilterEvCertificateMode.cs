/*
 * Three protobuf values for how EV certificate filtering applies; None is zero, so an unset field
 * reads as None, not as an unknown state.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum FilterEvCertificateMode {
      [pbr::OriginalName("FilterEvCertificateMode_none")] None = 0,
      [pbr::OriginalName("FilterEvCertificateMode_all")] All = 1,
      [pbr::OriginalName("FilterEvCertificateMode_selected")] Selected = 2,
    }
}
