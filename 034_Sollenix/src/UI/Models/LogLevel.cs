/*
 * Protobuf enum of log levels with Unknown as the zero default.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum LogLevel {
      [pbr::OriginalName("LogLevel_unknown")] Unknown = 0,
      [pbr::OriginalName("LogLevel_debug")] Debug = 1,
      [pbr::OriginalName("LogLevel_info")] Info = 2,
      [pbr::OriginalName("LogLevel_error")] Error = 3,
      /// <summary>
      /// Trace is 4, above Error at 3, so sorting or comparing levels by number puts Trace after
      /// Error.
      /// </summary>
      [pbr::OriginalName("LogLevel_trace")] Trace = 4,
    }
}
