/*
 * Protobuf enum of license states shown to the UI, from active or expired through states that call
 * for an action such as verification, reset or refresh.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum LicenseStatus {
      /// <summary>
      /// Zero is the protobuf default, so a status field that was never set reads as Unknown.
      /// </summary>
      [pbr::OriginalName("LicenseStatus_unknown")] Unknown = 0,
      [pbr::OriginalName("LicenseStatus_active")] Active = 1,
      [pbr::OriginalName("LicenseStatus_expired")] Expired = 2,
      /// <summary>
      /// No member has 3; WrongKey starts at 4, and an incoming 3 is kept as an unnamed numeric
      /// value.
      /// </summary>
      [pbr::OriginalName("LicenseStatus_wrongKey")] WrongKey = 4,
      [pbr::OriginalName("LicenseStatus_alreadyActivated")] AlreadyActivated = 5,
      [pbr::OriginalName("LicenseStatus_blocked")] Blocked = 6,
      [pbr::OriginalName("LicenseStatus_blockedAppId")] BlockedAppId = 7,
      [pbr::OriginalName("LicenseStatus_notExist")] NotExist = 8,
      [pbr::OriginalName("LicenseStatus_free")] Free = 9,
      [pbr::OriginalName("LicenseStatus_tampered")] Tampered = 10,
      [pbr::OriginalName("LicenseStatus_verify_required")] VerifyRequired = 11,
      [pbr::OriginalName("LicenseStatus_reset_required")] ResetRequired = 12,
      [pbr::OriginalName("LicenseStatus_application_refresh_required")] ApplicationRefreshRequired = 13,
    }
}
