/*
 * Protobuf enum with a single named error, TechnicalProblem; Unknown is zero and the unset
 * default.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum OperationError {
      [pbr::OriginalName("OperationError_unknown")] Unknown = 0,
      [pbr::OriginalName("OperationError_technical_problem")] TechnicalProblem = 1,
    }
}
