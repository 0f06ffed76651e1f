/*
 * Protobuf enum of trial progress, Started, Expired or NotStarted; Unknown, zero, is the unset
 * default and is distinct from NotStarted.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum TrialStatus {
      [pbr::OriginalName("TrialStatus_unknown")] Unknown = 0,
      [pbr::OriginalName("TrialStatus_started")] Started = 1,
      [pbr::OriginalName("TrialStatus_expired")] Expired = 2,
      [pbr::OriginalName("TrialStatus_not_started")] NotStarted = 3,
    }
}
