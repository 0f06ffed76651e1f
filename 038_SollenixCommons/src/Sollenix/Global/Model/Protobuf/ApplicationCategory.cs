using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using System.Runtime.Serialization;
namespace Sollenix.Global.Model.Protobuf {
  #region Enums
  /// <summary>
  /// Data category.
  /// </summary>
  [global::System.Runtime.Serialization.DataContractAttribute]
  public enum ApplicationCategory {
    /// <summary>
    /// Unknown data category.
    /// </summary>
    [pbr::OriginalNameAttribute("ApplicationCategory_unknown")] [global::System.Runtime.Serialization.EnumMember] Unknown = 0,
    /// <summary>
    /// My apps.
    /// </summary>
    [pbr::OriginalNameAttribute("ApplicationCategory_my_apps")] [global::System.Runtime.Serialization.EnumMember] MyApps = 1,
    /// <summary>
    /// Browsers.
    /// </summary>
    [pbr::OriginalNameAttribute("ApplicationCategory_browsers")] [global::System.Runtime.Serialization.EnumMember] Browsers = 2,
    /// <summary>
    /// Other.
    /// </summary>
    [pbr::OriginalNameAttribute("ApplicationCategory_other")] [global::System.Runtime.Serialization.EnumMember] Other = 3,
    /// <summary>
    /// System applications.
    /// </summary>
    [pbr::OriginalNameAttribute("ApplicationCategory_system_apps")] [global::System.Runtime.Serialization.EnumMember] SystemApps = 4,
    /// <summary>
    /// Added by the user (appended: the service's ApplicationFactory names it).
    /// </summary>
    [pbr::OriginalNameAttribute("ApplicationCategory_manually_added")] [global::System.Runtime.Serialization.EnumMember] ManuallyAdded = 5,
    /// <summary>
    /// A system application (appended).
    /// </summary>
    [pbr::OriginalNameAttribute("ApplicationCategory_system")] [global::System.Runtime.Serialization.EnumMember] System = 6,
    /// <summary>
    /// A browser (appended).
    /// </summary>
    [pbr::OriginalNameAttribute("ApplicationCategory_browser")] [global::System.Runtime.Serialization.EnumMember] Browser = 7,
  }

  #endregion

}
