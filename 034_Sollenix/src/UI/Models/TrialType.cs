/*
 * Protobuf enum of trial kinds; NotUsed is an explicit value at 3, separate from the zero Unknown
 * that an unset field yields.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum TrialType {
      [pbr::OriginalName("TrialType_unknown")] Unknown = 0,
      [pbr::OriginalName("TrialType_short")] Short = 1,
      [pbr::OriginalName("TrialType_long")] Long = 2,
      [pbr::OriginalName("TrialType_not_used")] NotUsed = 3,
      [pbr::OriginalName("TrialType_standard_trial")] StandardTrial = 4,
    }
}
