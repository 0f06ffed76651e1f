/*
 * Maps the protobuf enum of feedback kinds to C# values; each OriginalName string is the name
 * protobuf reflection and JSON formatting use for that value.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum FeedbackType {
      [pbr::OriginalName("FeedbackType_unknown")] Unknown = 0,
      [pbr::OriginalName("FeedbackType_feature_request")] FeatureRequest = 1,
      [pbr::OriginalName("FeedbackType_bug")] Bug = 2,
      [pbr::OriginalName("FeedbackType_question")] Question = 3,
    }
}
