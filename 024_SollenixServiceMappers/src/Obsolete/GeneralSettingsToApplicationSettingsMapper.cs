/*
 * Converts general application settings between the settings model and the service model, both
 * ways. The settings side stores the filter update period as a count of seconds, with 0 and -1 as
 * special values. The service side uses the FilterUpdateInterval enum. The two dictionaries pair
 * hour counts with enum values, and the long and enum Map overloads convert through them. Update
 * channels are switched between two same-named enums, and the debug flag becomes a log level.
 */
using System;
using System.Collections.Generic;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Models;
using Microsoft.Win32;

namespace Sollenix.Service.Mappers.Obsolete
{
    public class GeneralSettingsToApplicationSettingsMapper : AutoMapper<GeneralSettings, ApplicationSettings>
    {
        /// <summary>
        /// Keys are whole hours except 0, for disabled, and -1, for only when the app launches; the
        /// reverse table below must list the same pairs.
        /// </summary>
        private static readonly Dictionary<int, FilterUpdateInterval> IntToFilterUpdateIntervalMap = new()
        {
            { 0, FilterUpdateInterval.Disabled },
            { 1, FilterUpdateInterval.Hour1 },
            { 3, FilterUpdateInterval.Hour3 },
            { 6, FilterUpdateInterval.Hour6 },
            { 12, FilterUpdateInterval.Hour12 },
            { 24, FilterUpdateInterval.Hour24 },
            { 48, FilterUpdateInterval.Hour48 },
            { -1, FilterUpdateInterval.OnlyWhenAppLaunches },
        };

        private static readonly Dictionary<FilterUpdateInterval, int> FilterUpdateIntervalToIntMap = new()
        {
            { FilterUpdateInterval.Disabled, 0 },
            { FilterUpdateInterval.Hour1, 1 },
            { FilterUpdateInterval.Hour3, 3 },
            { FilterUpdateInterval.Hour6, 6 },
            { FilterUpdateInterval.Hour12, 12 },
            { FilterUpdateInterval.Hour24, 24 },
            { FilterUpdateInterval.Hour48, 48 },
            { FilterUpdateInterval.OnlyWhenAppLaunches, -1 },
        };

        protected override void MapInternal(GeneralSettings source, ApplicationSettings target)
        {
            target.LanguageCode = source.ApplicationLanguage ?? string.Empty;
            target.SendTelemetry = source.IsTelemetryEnabled;
            target.FilterUpdateInterval = Map(source.FiltersUpdatePeriod);
            target.UpdateChannel = Map(source.UpdateChannel);
            // Only the debug flag is carried over; without it the service side gets Info.
            target.LogLevel = source.DebugMode ? LogLevel.Debug : LogLevel.Info;
        }

        protected override void MapInternal(ApplicationSettings source, GeneralSettings target)
        {
            target.ApplicationLanguage = source.LanguageCode;
            target.IsTelemetryEnabled = source.SendTelemetry;
            target.FiltersUpdatePeriod = Map(source.FilterUpdateInterval);
            target.UpdateChannel = Map(source.UpdateChannel);
            // Reads the target's own EnableTraceLogs, so debug mode stays on when trace logs are
            // already enabled there, whatever the incoming log level.
            target.DebugMode = target.EnableTraceLogs || source.LogLevel == LogLevel.Debug;
        }

        /// <summary>
        /// Turns a period in seconds into an interval. Values at or below zero are looked up as
        /// they are: 0 gives Disabled, -1 gives OnlyWhenAppLaunches, and any other negative falls
        /// back to Disabled.
        /// </summary>
        private static FilterUpdateInterval Map(long value)
        {
            FilterUpdateInterval result;

            if (value <= 0)
            {
                if (IntToFilterUpdateIntervalMap.TryGetValue((int)value, out result) == false)
                {
                    return FilterUpdateInterval.Disabled;
                }

                return result;
            }

            // Hours are truncated to whole numbers: 10800 s gives 3 and Hour3, and 5400 s gives 1
            // and Hour1. 7200 s gives 2, which has no entry, so the result is Disabled.
            var plainHours = (int)TimeSpan.FromSeconds(value).TotalHours;
            if (IntToFilterUpdateIntervalMap.TryGetValue(plainHours, out result) == false)
            {
                return FilterUpdateInterval.Disabled;
            }

            return result;
        }

        /// <summary>
        /// Channels outside the three known values become the service enum's default value.
        /// </summary>
        private static UpdateChannel Map(Commons.Model.Enums.UpdateChannel value)
            => value switch
            {
                Commons.Model.Enums.UpdateChannel.Release => UpdateChannel.Release,
                Commons.Model.Enums.UpdateChannel.Beta => UpdateChannel.Beta,
                Commons.Model.Enums.UpdateChannel.Nightly => UpdateChannel.Nightly,
                _ => default,
            };

        /// <summary>
        /// Unknown service channels fall back to Release.
        /// </summary>
        private static Commons.Model.Enums.UpdateChannel Map(UpdateChannel channel)
            => channel switch
            {
                UpdateChannel.Release => Commons.Model.Enums.UpdateChannel.Release,
                UpdateChannel.Beta => Commons.Model.Enums.UpdateChannel.Beta,
                UpdateChannel.Nightly => Commons.Model.Enums.UpdateChannel.Nightly,
                _ => Commons.Model.Enums.UpdateChannel.Release,
            };

        /// <summary>
        /// Reverses the seconds-to-interval conversion: Hour6 gives 6 hours, returned as 21600
        /// seconds, while Disabled and OnlyWhenAppLaunches return 0 and -1 directly. An enum value
        /// missing from the table returns 0, which the reverse direction reads as Disabled.
        /// </summary>
        private static long Map(FilterUpdateInterval value)
        {
            if (FilterUpdateIntervalToIntMap.TryGetValue(value, out var interval) == false)
            {
                return default;
            }

            if (interval <= 0)
            {
                return interval;
            }

            return (long)TimeSpan.FromHours(interval).TotalSeconds;
        }
    }
}
