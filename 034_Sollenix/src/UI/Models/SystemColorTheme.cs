/*
 * Protobuf enum of the system color theme, Dark or Light, with Unknown as the zero default for an
 * unset field.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum SystemColorTheme {
      [pbr::OriginalName("SystemColorTheme_unknown")] Unknown = 0,
      [pbr::OriginalName("SystemColorTheme_dark")] Dark = 1,
      [pbr::OriginalName("SystemColorTheme_light")] Light = 2,
    }
}
