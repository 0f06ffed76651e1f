/*
 * Protobuf enum of file I/O failure kinds; Unknown, zero, is the unset default and is distinct
 * from UnknownError, 3, which is an explicit value.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum IOError {
      [pbr::OriginalName("IOError_unknown")] Unknown = 0,
      [pbr::OriginalName("IOError_file_corrupted")] FileCorrupted = 1,
      [pbr::OriginalName("IOError_file_not_accessible")] FileNotAccessible = 2,
      [pbr::OriginalName("IOError_unknown_error")] UnknownError = 3,
    }
}
