/*
 * Protobuf enum of filter refresh intervals, where each number is a wire code and not a duration.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum FilterUpdateInterval {
      [pbr::OriginalName("FilterUpdateInterval_unknown")] Unknown = 0,
      [pbr::OriginalName("FilterUpdateInterval_default")] Default = 1,
      /// <summary>
      /// Numbers don't encode hours: Hour1 is 2 and Hour24 is 6, so a duration has to come from the
      /// member, not from its integer.
      /// </summary>
      [pbr::OriginalName("FilterUpdateInterval_hour_1")] Hour1 = 2,
      [pbr::OriginalName("FilterUpdateInterval_hour_3")] Hour3 = 3,
      [pbr::OriginalName("FilterUpdateInterval_hour_6")] Hour6 = 4,
      [pbr::OriginalName("FilterUpdateInterval_hour_12")] Hour12 = 5,
      [pbr::OriginalName("FilterUpdateInterval_hour_24")] Hour24 = 6,
      [pbr::OriginalName("FilterUpdateInterval_hour_48")] Hour48 = 7,
      [pbr::OriginalName("FilterUpdateInterval_disabled")] Disabled = 8,
      [pbr::OriginalName("FilterUpdateInterval_one_time_update")] OneTimeUpdate = 9,
      /// <summary>
      /// Numbering jumps from 9 to 14; a message carrying 10 through 13 parses to an unnamed value
      /// of this enum rather than failing, and a switch matches none of its cases.
      /// </summary>
      [pbr::OriginalName("FilterUpdateInterval_five_days")] FiveDays = 14,
      [pbr::OriginalName("FilterUpdateInterval_ten_days")] TenDays = 15,
      [pbr::OriginalName("FilterUpdateInterval_thirty_days")] ThirtyDays = 16,
    }
}
