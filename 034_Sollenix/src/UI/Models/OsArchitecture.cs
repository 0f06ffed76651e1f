/*
 * Protobuf enum of CPU architectures X86, X64 and Arm64; Unknown, zero, is what an unset field
 * decodes to.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum OsArchitecture {
      [pbr::OriginalName("OsArchitecture_unknown")] Unknown = 0,
      [pbr::OriginalName("OsArchitecture_x86")] X86 = 1,
      [pbr::OriginalName("OsArchitecture_x64")] X64 = 2,
      [pbr::OriginalName("OsArchitecture_arm64")] Arm64 = 3,
    }
}
