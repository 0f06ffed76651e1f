/*
 * Protobuf enum of tracking settings levels, with Unknown as the zero default.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum TrackingSettingsLevel {
      [pbr::OriginalName("TrackingSettingsLevel_unknown")] Unknown = 0,
      [pbr::OriginalName("TrackingSettingsLevel_standard")] Standard = 1,
      [pbr::OriginalName("TrackingSettingsLevel_high")] High = 2,
      [pbr::OriginalName("TrackingSettingsLevel_custom")] Custom = 3,
      [pbr::OriginalName("TrackingSettingsLevel_extreme")] Extreme = 4,
      /// <summary>
      /// Numbers don't follow the wording of the names: Basic is 5 while Extreme is 4, so ordering
      /// by the integer places Basic above Extreme.
      /// </summary>
      [pbr::OriginalName("TrackingSettingsLevel_basic")] Basic = 5,
      [pbr::OriginalName("TrackingSettingsLevel_medium")] Medium = 6,
      [pbr::OriginalName("TrackingSettingsLevel_strict")] Strict = 7,
    }
}
