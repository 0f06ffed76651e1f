/*
 * Protobuf enum for trial state, combining whether the user is registered with whether the trial
 * is running or has expired.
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
  [global::System.Runtime.Serialization.DataContractAttribute]
  public enum TrialStatus {
    /// <summary>
    /// Zero is the proto3 default, so an unset field reads as Unknown rather than as any trial
    /// state.
    /// </summary>
    [pbr::OriginalNameAttribute("TrialStatus_unknown")] [global::System.Runtime.Serialization.EnumMember] Unknown = 0,
    /// <summary>
    /// Unregistered states are 1 and 2, registered states 3 and 4, and each pair lists started
    /// before expired.
    /// </summary>
    [pbr::OriginalNameAttribute("TrialStatus_unregistered_trial_started")] [global::System.Runtime.Serialization.EnumMember] UnregisteredTrialStarted = 1,
    [pbr::OriginalNameAttribute("TrialStatus_unregistered_trial_expired")] [global::System.Runtime.Serialization.EnumMember] UnregisteredTrialExpired = 2,
    [pbr::OriginalNameAttribute("TrialStatus_registered_trial_started")] [global::System.Runtime.Serialization.EnumMember] RegisteredTrialStarted = 3,
    [pbr::OriginalNameAttribute("TrialStatus_registered_trial_expired")] [global::System.Runtime.Serialization.EnumMember] RegisteredTrialExpired = 4,
  }

  #endregion

}
