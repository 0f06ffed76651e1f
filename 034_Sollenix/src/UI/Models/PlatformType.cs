/*
 * Protobuf enum of the two operating systems, Windows and Mac, plus the zero Unknown default.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum PlatformType {
      [pbr::OriginalName("PlatformType_unknown")] Unknown = 0,
      [pbr::OriginalName("PlatformType_windows")] Windows = 1,
      [pbr::OriginalName("PlatformType_mac")] Mac = 2,
    }
}
