/*
 * Protobuf enum of license kinds, numbered 1 to 7 without gaps after the zero Unknown default.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum LicenseType {
      [pbr::OriginalName("LicenseType_unknown")] Unknown = 0,
      [pbr::OriginalName("LicenseType_standard")] Standard = 1,
      [pbr::OriginalName("LicenseType_personal")] Personal = 2,
      [pbr::OriginalName("LicenseType_bonus")] Bonus = 3,
      [pbr::OriginalName("LicenseType_beta")] Beta = 4,
      [pbr::OriginalName("LicenseType_family")] Family = 5,
      /// <summary>
      /// Trial here is a license kind; trial progress and length have their own enums, TrialStatus
      /// and TrialType.
      /// </summary>
      [pbr::OriginalName("LicenseType_trial")] Trial = 6,
      [pbr::OriginalName("LicenseType_premium")] Premium = 7,
    }
}
