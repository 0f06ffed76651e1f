/*
 * Static extension methods that translate values between the application's C# model and the Sciter
 * UI types. Message types go through IMapper instances resolved from the current TinyIoC container
 * on every call. The FromSciter and MapFromSciter variants resolve the mapper keyed by the C# type
 * first and use its reverse direction. Enums and scalars use fixed lookup tables or switches, and
 * several of them log a warning and fall back to a default. The filter update interval conversions
 * index their tables directly and can throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using SolleNix.Sciter.Types;
using SolleNix.Updater;
using SolleNix.Utils.Base.Logging;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Statistics;
using Sollenix.Global.Model.Protobuf;
using Google.Protobuf;
using TinyIoC;
using Logger = SolleNix.Utils.Base.Logging.Logger;
using LogLevel = SolleNix.Utils.Base.Logging.LogLevel;
using LogLevelSc = SolleNix.Sciter.Types.LogLevel;
using StatisticsPeriodSc = SolleNix.Sciter.Types.StatisticsPeriod;
using TrialStatus = Sollenix.Global.Model.Protobuf.TrialStatus;
using SciterTrialStatus = SolleNix.Sciter.Types.TrialStatus;

namespace Sollenix.UI.Sciter
{
    public static class SciterConversionHelper
    {
        #region Private statics and constants

        /// <summary>
        /// Read on every access, so each resolution uses whatever container is current at call time
        /// rather than one captured earlier.
        /// </summary>
        private static TinyIoCContainer IoC
        {
            get { return TinyIoCContainer.Current; }
        }

        /// <summary>
        /// Mapping <see cref="LogLevel"/> to <see cref="LogLevelSc"/>
        /// </summary>
        private static readonly Dictionary<LogLevel, LogLevelSc> LOG_LEVEL_MAPPING = new Dictionary<LogLevel, LogLevelSc>
        {
            { LogLevel.Off, LogLevelSc.Unknown },
            { LogLevel.Trace, LogLevelSc.Debug },
            { LogLevel.Debug, LogLevelSc.Debug },
            { LogLevel.Info, LogLevelSc.Debug },
            { LogLevel.Warning, LogLevelSc.Info },
            { LogLevel.Error, LogLevelSc.Info }
        };

        /// <summary>
        /// Mapping filter update period in hours to <see cref="FilterUpdateInterval"/>
        /// </summary>
        private static readonly Dictionary<int, FilterUpdateInterval> FILTER_UPDATE_INTERVAL_MAPPING = new Dictionary<int, FilterUpdateInterval>
        {
            { 0, FilterUpdateInterval.Disabled },
            { 1, FilterUpdateInterval.Hour1 },
            { 3, FilterUpdateInterval.Hour3 },
            { 6, FilterUpdateInterval.Hour6 },
            { 12, FilterUpdateInterval.Hour12 },
            { 24, FilterUpdateInterval.Hour24 },
            { 2 * 24, FilterUpdateInterval.Hour48 },
        };

        /// <summary>
        /// Mapping <see cref="FilterUpdateInterval"/> to update period in hours
        /// </summary>
        private static readonly Dictionary<FilterUpdateInterval, int> FILTER_UPDATE_INTERVAL_MAPPING_REVERSED = new Dictionary<FilterUpdateInterval, int>
        {
            { FilterUpdateInterval.Disabled, 0 },
            { FilterUpdateInterval.Hour1, 1 },
            { FilterUpdateInterval.Hour3, 3 },
            { FilterUpdateInterval.Hour6, 6 },
            { FilterUpdateInterval.Hour12, 12 },
            { FilterUpdateInterval.Hour24, 24 },
            { FilterUpdateInterval.Hour48, 2 * 24 },
        };

        /// <summary>
        /// Mapping <see cref="StatisticsPeriodSc"/> to <see cref="Period"/>
        /// </summary>
        private static readonly Dictionary<StatisticsPeriodSc, Period> STATISTICS_PERIOD_MAP = new Dictionary<StatisticsPeriodSc, Period>
        {
            { StatisticsPeriodSc.AllTime, Period.All },
            { StatisticsPeriodSc._14Days, Period.TwoWeeks },
            { StatisticsPeriodSc._7Days, Period.Week },
            { StatisticsPeriodSc._24Hours, Period.Day }
        };

        /// <summary>
        /// Several update states share one status: a started check and the shown-after-install
        /// state both read as up to date, while a completed download, a failed download and a
        /// checksum failure all read as failed to update.
        /// </summary>
        private static readonly Dictionary<UpdateState, ApplicationUpdateStatus> APPLICATION_UPDATE_STATUS_MAP = new Dictionary<UpdateState, ApplicationUpdateStatus>
        {
            { UpdateState.NoUpdates, ApplicationUpdateStatus.UpToDate },
            { UpdateState.UpdateFoundError, ApplicationUpdateStatus.FailedToCheck },
            { UpdateState.UpdateReady, ApplicationUpdateStatus.Available },
            { UpdateState.CheckUpdateStarted, ApplicationUpdateStatus.UpToDate },
            { UpdateState.UpdateDownloadingCompleted, ApplicationUpdateStatus.FailedToUpdate },
            { UpdateState.UpdateDownloadFailed, ApplicationUpdateStatus.FailedToUpdate },
            { UpdateState.UpdateDownloadedButChecksumFailed, ApplicationUpdateStatus.FailedToUpdate },
            { UpdateState.WasShownAfterInstall, ApplicationUpdateStatus.UpToDate }
        };

        /// <summary>
        /// Only standard and DNS subscriptions have a rules type; ConvertEnum returns Unknown for
        /// every other value.
        /// </summary>
        private static readonly Dictionary<FilterSubscriptionType, UserRulesType> USER_RULES_TYPE_TO_FILTER_TYPE_MAPPING = new Dictionary<FilterSubscriptionType, UserRulesType>
        {
            { FilterSubscriptionType.Standard, UserRulesType.Adblocking },
            { FilterSubscriptionType.Dns, UserRulesType.Dns },
        };

        /// <summary>
        /// Collapses registered and unregistered trials into the same started or expired status;
        /// the distinction survives only through TRIAL_STATUS_TO_TRIAL_TYPE_MAPPING.
        /// </summary>
        private static readonly Dictionary<TrialStatus, SolleNix.Sciter.Types.TrialStatus> TRIAL_STATUS_MAPPING =
        new Dictionary<TrialStatus, SolleNix.Sciter.Types.TrialStatus>
        {
            { TrialStatus.Unknown, SolleNix.Sciter.Types.TrialStatus.Unknown },
            { TrialStatus.UnregisteredTrialStarted, SolleNix.Sciter.Types.TrialStatus.Started },
            { TrialStatus.UnregisteredTrialExpired, SolleNix.Sciter.Types.TrialStatus.Expired },
            { TrialStatus.RegisteredTrialStarted, SolleNix.Sciter.Types.TrialStatus.Started },
            { TrialStatus.RegisteredTrialExpired, SolleNix.Sciter.Types.TrialStatus.Expired }
        };
        
        /// <summary>
        /// Has no key for TrialStatus.Unknown, so that value reaches the warning fallback in
        /// ConvertTrialStatusToTrialType.
        /// </summary>
        private static readonly Dictionary<TrialStatus, SolleNix.Sciter.Types.TrialType> TRIAL_STATUS_TO_TRIAL_TYPE_MAPPING =
        new Dictionary<TrialStatus, SolleNix.Sciter.Types.TrialType>
        {
            { TrialStatus.RegisteredTrialStarted, SolleNix.Sciter.Types.TrialType.Long },
            { TrialStatus.RegisteredTrialExpired, SolleNix.Sciter.Types.TrialType.Long },
            { TrialStatus.UnregisteredTrialStarted, SolleNix.Sciter.Types.TrialType.Short },
            { TrialStatus.UnregisteredTrialExpired, SolleNix.Sciter.Types.TrialType.Short }
        };

        #endregion

        #region IMapper wrappers

        /// <summary>
        /// Looks up the IMapper registered for exactly this source and destination pair; nothing is
        /// cached, so every conversion pays for a container resolve.
        /// </summary>
        public static IMapper<TSource, TDest> ResolveMapper<TSource, TDest>()
            where TSource : class, new()
            where TDest : class, new()
        {
            return IoC.Resolve<IMapper<TSource, TDest>>();
        }

        /// <summary>
        /// Call sites must give both type arguments because TDest cannot be inferred from the
        /// argument, as in ToSciter&lt;LicenseInfo, License&gt;(licenseInfo) below.
        /// </summary>
        public static TDest ToSciter<TSource, TDest>(this TSource source)
            where TSource : class, new()
            where TDest : class, new()
        {
            return ResolveMapper<TSource, TDest>().Map(source);
        }

        #endregion

        #region Specific merhod implementation

        /// <summary>
        /// Changing timezone to UTC and converting to <see cref="Timestamp"/>.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        [CreatesMappingFor(new[] { typeof(Timestamp) })]
        public static Timestamp ToSciter(this DateTime dateTime)
        {
            // Convert to UTC, because it is more stable data type and easy to calculate
            dateTime = dateTime.ToUniversalTime();
            // FromDateTime accepts only UTC DateTime values, which the conversion above provides;
            // the seconds and nanos are then copied into the Sciter Timestamp type.
            var tmpTimestamp = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(dateTime);
            return new Timestamp
            {
                Nanos = tmpTimestamp.Nanos,
                Seconds = tmpTimestamp.Seconds
            };
        }

        /// <summary>
        /// Convert theme
        /// </summary>
        /// <param name="themeId"></param>
        /// <returns></returns>
        public static ColorTheme ToSciter(this int themeId)
        {
            // Theme ids: 2 is dark, 1 is light, and any other value, including 0 or a negative,
            // becomes Auto; FromSciter(ColorTheme) maps Auto back to 0, so an id of 5 round-trips
            // to 0.
            switch (themeId)
            {
                case 2:
                    return ColorTheme.Dark;
                case 1:
                    return ColorTheme.Light;
                default:
                    return ColorTheme.Auto;
            }
        }

        /// <summary>
        /// Convert update period to <see cref="FilterUpdateInterval"/>
        /// </summary>
        /// <param name="filterUpdatePeriodSeconds"></param>
        /// <returns></returns>
        public static FilterUpdateInterval ToSciter(this long filterUpdatePeriodSeconds)
        {
            Logger.Verbose("Converting '{0}'", filterUpdatePeriodSeconds);

            // Zero and negative values are sentinels (0 means never, -1 means on product start)
            // and skip the hours conversion. The Sciter interval has no on-product-start member,
            // so -1, like any other negative value, throws KeyNotFoundException.
            if (filterUpdatePeriodSeconds <= 0)
            {
                return FILTER_UPDATE_INTERVAL_MAPPING[(int)filterUpdatePeriodSeconds];
            }

            // Converts seconds to whole hours by truncation: 10800 s gives 3 and therefore Hour3,
            // while 5400 s gives 1.5, which truncates to 1 and gives Hour1.
            var updateIntervalHours = (int)TimeSpan.FromSeconds(filterUpdatePeriodSeconds).TotalHours;

            // Hours with no table entry, such as 2 from 7200 s, fall through to Disabled below
            // instead of the nearest interval.
            if (FILTER_UPDATE_INTERVAL_MAPPING.TryGetValue(updateIntervalHours, out var interval))
            {
                return interval;
            }

            return FilterUpdateInterval.Disabled;
        }

        /// <summary>
        /// Convert loglevel 
        /// </summary>
        /// <param name="logLevel"></param>
        /// <returns></returns>
        public static LogLevelSc ToSciter(this LogLevel logLevel)
        {
            // Several core levels collapse into one Sciter level: Trace, Debug and Info become
            // Debug, Warning and Error become Info, and a level missing from the table becomes
            // Unknown.
            var wasConverted = LOG_LEVEL_MAPPING.TryGetValue(logLevel, out var convertedLogLevel);
            return wasConverted ? convertedLogLevel : LogLevelSc.Unknown;
        }

        /// <summary>
        ///     Mapping from sollenix sciter to code style
        /// </summary>
        /// <typeparam name="TSource">Sciter type</typeparam>
        /// <typeparam name="TDest">C# type</typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static TDest FromSciter<TSource, TDest>(this TSource source)
            where TSource : class, IMessage<TSource>, new()
            where TDest : class, new()
        {
            // Resolves the mapper registered for the C#-to-Sciter pair (TDest, TSource) and calls
            // its Map overload that takes the Sciter message, so this direction reuses that
            // registration.
            return ResolveMapper<TDest, TSource>().Map(source);
        }

        /// <summary>
        /// Inverse of ToSciter(int): Dark gives 2, Light gives 1, and Auto or any other value gives
        /// 0.
        /// </summary>
        public static int FromSciter(this ColorTheme colorTheme)
        {
            switch (colorTheme)
            {
                case ColorTheme.Dark:
                    return 2;
                case ColorTheme.Light:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Convert <see cref="FilterUpdateInterval"/> to filter update period in seconds
        /// </summary>
        /// <param name="source"></param>
        public static long FromSciter(this FilterUpdateInterval source)
        {
            // Uses the indexer, not TryGetValue, so a value absent from the reversed table throws
            // KeyNotFoundException.
            var intervalHours = FILTER_UPDATE_INTERVAL_MAPPING_REVERSED[source];

            // Disabled maps to 0 and is returned unchanged, skipping the hours-to-seconds scaling.
            if (intervalHours <= 0)
            {
                return intervalHours;
            }

            // For example, Hour48 gives 48 hours, which becomes 172800 seconds; Hour3 gives 10800,
            // the inverse of the ToSciter(long) example.
            return (long)TimeSpan.FromHours(intervalHours).TotalSeconds;
        }

        /// <summary>
        /// Convert sciter <see cref="LogLevelSc"/> to <see cref="LogLevel"/>
        /// </summary>
        /// <param name="sourceLogLevel"></param>
        /// <returns></returns>
        public static LogLevel FromSciter(this LogLevelSc sourceLogLevel)
        {
            // Unknown is answered with Info before the name-based conversion runs.
            if (sourceLogLevel == LogLevelSc.Unknown)
            {
                return LogLevel.Info;
            }

            // Matches by member name, so a log level round trip can lose detail: core Warning
            // becomes Sciter Info going out and core Info coming back.
            return ConvertEnum<LogLevelSc, LogLevel>(sourceLogLevel);
        }

        /// <summary>
        /// Convert sciter's <see cref="Timestamp"/> to DateTime
        /// </summary>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        public static DateTime FromSciter(this Timestamp timestamp)
        {
            // ToDateTime yields a UTC DateTime, so callers that need local time must convert it
            // themselves.
            return new Google.Protobuf.WellKnownTypes.Timestamp { Nanos = timestamp.Nanos, Seconds = timestamp.Seconds }.ToDateTime();
        }

        public static void MapToSciter<TSource, TDest>(this TSource source, TDest dest)
            where TSource : class, new()
            where TDest : class, IMessage<TDest>, new()
        {
            // Fills the caller's existing dest message instead of creating a new one.
            ResolveMapper<TSource, TDest>().Map(source, dest);
        }

        public static void MapFromSciter<TSource, TDest>(this TSource source, TDest dest)
            where TSource : class, IMessage<TSource>, new()
            where TDest : class, new()
        {
            // Like FromSciter, uses the mapper registered for the C#-to-Sciter pair in its reverse
            // direction.
            ResolveMapper<TDest, TSource>().Map(source, dest);
        }

        public static void MapToSciter<TSource, TDest>(this ICollection<TSource> source, ICollection<TDest> dest)
            where TSource : class, new()
            where TDest : class, IMessage<TDest>, new()
        {
            var mapper = ResolveMapper<TSource, TDest>();
            // dest is cleared before mapping, so afterwards it holds only the converted items from
            // this call.
            dest.Clear();

            foreach (var srcItem in source)
            {
                // Null source items and null mapper results are skipped with a warning, so dest
                // can end up shorter than source and indexes need not line up.
                if (srcItem == null)
                {
                    Logger.Warn(
                        "Source item is null when mapping ICollection<{0}> to ICollection<{1}>. Source item will be ignored.",
                        typeof(TSource).Name,
                        typeof(TDest).Name);
                    continue;
                }

                var destItem = mapper.Map(srcItem);
                if (destItem == null)
                {
                    Logger.Warn(
                        "Mapper({0}) returned null for the dest item when mapping ICollection<{1}>. Source item will be ignored.",
                        mapper.GetType().Name,
                        typeof(TSource).Name);
                    continue;
                }

                dest.Add(destItem);
            }
        }

        public static void MapFromSciter<TSource, TDest>(this ICollection<TSource> source, ICollection<TDest> dest)
            where TSource : class, IMessage<TSource>, new()
            where TDest : class, new()
        {
            // Unlike MapToSciter, there is no null filtering: a null source item goes straight to
            // the mapper, and whatever it returns, null included, is added.
            var mapper = ResolveMapper<TDest, TSource>();
            dest.Clear();

            foreach (var srcItem in source)
            {
                var destItem = mapper.Map(srcItem);
                dest.Add(destItem);
            }
        }

        public static Period MapFromSciter(this StatisticsPeriodSc periodSc)
        {
            // Any period missing from STATISTICS_PERIOD_MAP falls back to a one-day period after a
            // warning.
            if (STATISTICS_PERIOD_MAP.TryGetValue(periodSc, out var period))
            {
                return period;
            }

            Logger.Warn("Unknown statistics period {0}. Day period will be used", periodSc);

            return Period.Day;
        }

        public static ApplicationUpdateStatus MapToSciter(this UpdateState updateState)
        {
            // Unmapped states log a warning and return ApplicationUpdateStatus.Unknown.
            if (!APPLICATION_UPDATE_STATUS_MAP.TryGetValue(updateState, out var applicationUpdateStatus))
            {
                Logger.Warn("Unknown update state {0}. APPLICATION_UPDATE_STATUS_NO_UPDATES will be used", updateState);

                applicationUpdateStatus = ApplicationUpdateStatus.Unknown;
            }

            return applicationUpdateStatus;
        }

        /// <summary>
        /// Convert enum with the same behavior but with different types.
        /// </summary>
        /// <typeparam name="TSourceType"></typeparam>
        /// <typeparam name="TResType"></typeparam>
        /// <param name="src"></param>
        /// <returns></returns>
        public static TResType ConvertEnum<TSourceType, TResType>(this TSourceType src)
            where TSourceType : struct, Enum
            where TResType : struct, Enum
        {
            // Converts by member name through ToString and a case-insensitive parse, so
            // LogLevelSc.Debug becomes LogLevel.Debug; a name with no match returns
            // default(TResType), the zero value of the result enum.
            if (Enum.TryParse(src.ToString(), true, out TResType result))
            {
                return result;
            }

            return default;
        }

        /// <summary>
        /// Wraps a tab name in a Sciter route item with no other fields set.
        /// </summary>
        [CreatesMappingFor(new[] { typeof(RouteItem) })]
        public static RouteItem GetRouteItemSc(RouteName tab)
        {
            return new RouteItem { Tab = tab };
        }

        public static UserRulesType ConvertEnum(this FilterSubscriptionType filterSubscriptionType)
        {
            if (USER_RULES_TYPE_TO_FILTER_TYPE_MAPPING.TryGetValue(filterSubscriptionType, out var userRulesType))
            {
                return userRulesType;
            }

            return UserRulesType.Unknown;
        }

        /// <summary>
        /// Converts <see cref="TrialStatus"/> to <see cref="SciterTrialStatus"/>
        /// </summary>
        /// <param name="trialStatus">Trial status</param>
        /// <returns></returns>
        public static SciterTrialStatus ConvertTrialStatus(this TrialStatus trialStatus)
        {
            // Registered and unregistered trials both come back as Started or Expired; unmapped
            // values log a warning and return Unknown.
            if (TRIAL_STATUS_MAPPING.TryGetValue(trialStatus, out var result))
            {
                return result;
            }

            Logger.Warn("Unknown trial status {0}. 'Undefined trial status' will be used", trialStatus);

            return SciterTrialStatus.Unknown;
        }
        
        /// <summary>
        /// Converts <see cref="TrialStatus"/> to <see cref="TrialType"/>
        /// </summary>
        /// <param name="trialStatus">Trial status</param>
        /// <returns></returns>
        public static TrialType ConvertTrialStatusToTrialType(this TrialStatus trialStatus)
        {
            // TrialStatus.Unknown takes this fallback too, because the type table lists only the
            // four trial states.
            if (TRIAL_STATUS_TO_TRIAL_TYPE_MAPPING.TryGetValue(trialStatus, out var result))
            {
                return result;
            }

            Logger.Warn("Unknown trial status {0}. 'Completely free trial' will be used", trialStatus);

            return TrialType.Unknown;
        }

        /// <summary>
        /// Converts <see cref="Sollenix.Global.Model.License.LicenseInfo"/> to <see cref="License"/>
        /// </summary>
        /// <param name="licenseInfo">License info</param>
        /// <returns></returns>
        public static License ConvertLicenseToSciter(this Sollenix.Global.Model.License.LicenseInfo licenseInfo)
        {
            // Maps through the IoC-resolved LicenseInfo-to-License mapper.
            var license = ToSciter<Sollenix.Global.Model.License.LicenseInfo, License>(licenseInfo);
            
            // A license without LicenseInfo gives null here, which is not Expired, so that license
            // is returned as mapped.
            if (license.LicenseInfo?.LicenseStatus != LicenseStatus.Expired)
            {
                return license;
            }

            Logger.Verbose($"Trial info of the license will not be sent to the ui. License status: {license.LicenseInfo?.LicenseStatus}");
            
            // For an expired license the mapped result is discarded entirely; the replacement
            // carries only trial info (long trial, expired, zero discount) and no LicenseInfo.
            license = new License
            {
                TrialInfo = new TrialInfo
                {
                    LongTrialEndDiscountPercent = 0,
                    TrialType = TrialType.Long,
                    TrialStatus = SolleNix.Sciter.Types.TrialStatus.Expired
                }
            };
            
            return license;
        }

        #endregion
    }
}
