/*
 * Protobuf enum of update channels, Release, Beta, Nightly and Fast, numbered 1 to 4 after the
 * zero Unknown default.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum UpdateChannel {
      [pbr::OriginalName("UpdateChannel_unknown")] Unknown = 0,
      [pbr::OriginalName("UpdateChannel_release")] Release = 1,
      [pbr::OriginalName("UpdateChannel_beta")] Beta = 2,
      [pbr::OriginalName("UpdateChannel_nightly")] Nightly = 3,
      [pbr::OriginalName("UpdateChannel_fast")] Fast = 4,
    }
}
