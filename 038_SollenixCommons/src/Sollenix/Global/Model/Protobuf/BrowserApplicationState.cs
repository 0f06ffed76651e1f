/*
 * Protobuf enum for a browser application's state. Each member keeps its .proto name in
 * OriginalNameAttribute, and protobuf's JSON formatter writes that name, while binary messages
 * carry only the number. The numbering differs from
 * Sollenix.Commons.Model.Enums.BrowserApplicationState, where NotInstalled is 0 and Installed is
 * 1. Here they are 1 and 2, so converting between the two enums must match members by name, not by
 * integer cast.
 */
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
  /// Application state.
  /// </summary>
  [global::System.Runtime.Serialization.DataContractAttribute]
  public enum BrowserApplicationState {
    /// <summary>
    /// Unknown application state.
    /// </summary>
    [pbr::OriginalNameAttribute("BrowserApplicationState_unknown")] [global::System.Runtime.Serialization.EnumMember] Unknown = 0,
    /// <summary>
    /// Not installed state.
    /// </summary>
    [pbr::OriginalNameAttribute("BrowserApplicationState_not_installed")] [global::System.Runtime.Serialization.EnumMember] NotInstalled = 1,
    /// <summary>
    /// Installed state.
    /// </summary>
    [pbr::OriginalNameAttribute("BrowserApplicationState_installed")] [global::System.Runtime.Serialization.EnumMember] Installed = 2,
    /// <summary>
    /// Not supported state.
    /// </summary>
    [pbr::OriginalNameAttribute("BrowserApplicationState_not_supported")] [global::System.Runtime.Serialization.EnumMember] NotSupported = 3,
    /// <summary>
    /// Enabled state.
    /// </summary>
    [pbr::OriginalNameAttribute("BrowserApplicationState_enabled")] [global::System.Runtime.Serialization.EnumMember] Enabled = 4,
    /// <summary>
    /// WindowsStore (5) and UnknownToken (6) sit between Enabled (4) and Disabled (7). In proto3, a
    /// number outside 0 to 7 read from the wire still lands in the field as a raw integer rather
    /// than failing.
    /// </summary>
    [pbr::OriginalNameAttribute("BrowserApplicationState_windows_store")] [global::System.Runtime.Serialization.EnumMember] WindowsStore = 5,
    [pbr::OriginalNameAttribute("BrowserApplicationState_unknown_token")] [global::System.Runtime.Serialization.EnumMember] UnknownToken = 6,
    /// <summary>
    /// Extension found but disabled (031 BrowserService).
    /// </summary>
    [pbr::OriginalNameAttribute("BrowserApplicationState_disabled")] [global::System.Runtime.Serialization.EnumMember] Disabled = 7,
  }

  #endregion

}
