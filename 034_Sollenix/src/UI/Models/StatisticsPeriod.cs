/*
 * Protobuf enum of statistics time spans: fixed lengths such as 24 hours, named ranges such as
 * Today or LastMonth, and AllTime.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum StatisticsPeriod {
      [pbr::OriginalName("StatisticsPeriod_unknown")] Unknown = 0,
      /// <summary>
      /// C# identifiers can't start with a digit, so the numeric spans carry a leading underscore,
      /// while OriginalName keeps the proto spelling.
      /// </summary>
      [pbr::OriginalName("StatisticsPeriod_24_hours")] _24Hours = 1,
      [pbr::OriginalName("StatisticsPeriod_7_days")] _7Days = 2,
      [pbr::OriginalName("StatisticsPeriod_14_days")] _14Days = 3,
      [pbr::OriginalName("StatisticsPeriod_all_time")] AllTime = 4,
      [pbr::OriginalName("StatisticsPeriod_today")] Today = 5,
      [pbr::OriginalName("StatisticsPeriod_last_week")] LastWeek = 6,
      [pbr::OriginalName("StatisticsPeriod_last_month")] LastMonth = 7,
    }
}
