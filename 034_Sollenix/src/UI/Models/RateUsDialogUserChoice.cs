/*
 * Protobuf enum of rate-us dialog outcomes; the OriginalName strings use the prefix
 * RateUsDialogResult_, and those strings, not the C# names, appear in protobuf JSON.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum RateUsDialogUserChoice {
      [pbr::OriginalName("RateUsDialogResult_unknown")] RateUsDialogResultUnknown = 0,
      [pbr::OriginalName("RateUsDialogResult_skiped_or_canceled")] RateUsDialogResultSkipedOrCanceled = 1,
      [pbr::OriginalName("RateUsDialogResult_rated")] RateUsDialogResultRated = 2,
    }
}
