/*
 * Protobuf enum for the result of checking or updating an entity. The .proto names are kept in
 * OriginalNameAttribute for the JSON form, and binary messages carry only the number. Several
 * members read alike but are separate numbers, so a test for one name never matches its
 * look-alike.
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
  /// Entity update status.
  /// </summary>
  [global::System.Runtime.Serialization.DataContractAttribute]
  public enum EntityUpdateStatus {
    /// <summary>
    /// Zero is the proto3 default: a field that is never set, or that is left out of a binary
    /// message, reads back as Unknown.
    /// </summary>
    [pbr::OriginalNameAttribute("EntityUpdateStatus_unknown")] [global::System.Runtime.Serialization.EnumMember] Unknown = 0,
    /// <summary>
    /// Up to date to date status.
    /// </summary>
    [pbr::OriginalNameAttribute("EntityUpdateStatus_up_to_date")] [global::System.Runtime.Serialization.EnumMember] UpToDate = 1,
    /// <summary>
    /// Entity is disabled.
    /// </summary>
    [pbr::OriginalNameAttribute("EntityUpdateStatus_disabled")] [global::System.Runtime.Serialization.EnumMember] Disabled = 2,
    /// <summary>
    /// Entity was successfully updated.
    /// </summary>
    [pbr::OriginalNameAttribute("EntityUpdateStatus_successfully_updated")] [global::System.Runtime.Serialization.EnumMember] SuccessfullyUpdated = 3,
    /// <summary>
    /// Failed to update entity.
    /// </summary>
    [pbr::OriginalNameAttribute("EntityUpdateStatus_failed")] [global::System.Runtime.Serialization.EnumMember] Failed = 4,
    /// <summary>
    /// Failed to check entity for updates.
    /// </summary>
    [pbr::OriginalNameAttribute("EntityUpdateStatus_failed_to_check")] [global::System.Runtime.Serialization.EnumMember] FailedToCheck = 5,
    /// <summary>
    /// Updated (6) is a different value from SuccessfullyUpdated (3), so code checking for a
    /// successful update must name the one it expects.
    /// </summary>
    [pbr::OriginalNameAttribute("EntityUpdateStatus_updated")] [global::System.Runtime.Serialization.EnumMember] Updated = 6,
    [pbr::OriginalNameAttribute("EntityUpdateStatus_in_progress")] [global::System.Runtime.Serialization.EnumMember] InProgress = 7,
    /// <summary>
    /// CheckingForUpdatesFailed (8) is distinct from FailedToCheck (5), and UpdateFailed (9) is
    /// distinct from Failed (4).
    /// </summary>
    [pbr::OriginalNameAttribute("EntityUpdateStatus_checking_for_updates_failed")] [global::System.Runtime.Serialization.EnumMember] CheckingForUpdatesFailed = 8,
    [pbr::OriginalNameAttribute("EntityUpdateStatus_update_failed")] [global::System.Runtime.Serialization.EnumMember] UpdateFailed = 9,
    /// <summary>
    /// NoUpdates (10) is distinct from UpToDate (1).
    /// </summary>
    [pbr::OriginalNameAttribute("EntityUpdateStatus_no_updates")] [global::System.Runtime.Serialization.EnumMember] NoUpdates = 10,
  }

  #endregion

}
