/*
 * Provides shared statistics helpers: summing byte and request counters over collections, building
 * the text key used to merge records, and checking application paths on disk. The sum helpers
 * return a default result for empty input and otherwise add values with Aggregate. The key joins
 * the timestamp to the second, the subdomain id and the app uid. The path checks treat an app as
 * removed when its file, or every file under its folder, is gone.
 */
using Sollenix.Service.Statistic.Entities;
using System;
using System.Collections.Generic;
using Sollenix.Service.Models.Model.Statistics;
using System.IO;
using System.Linq;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;

namespace Sollenix.Service.Statistic
{
    /// <summary>
    /// Statistics helper
    /// </summary>
    public static class StatisticsHelper
    {
        public const string DNS_STATISTICS_APP_UID = "dns";
        /// <summary>
        /// Keys keep whole seconds, so records a fraction of a second apart share a key. The ':' in
        /// the format becomes the current culture's time separator.
        /// </summary>
        private const string TIMESTAMP_FORMAT = "dd.MM.yyyy H:mm:ss";

        /// <summary>
        /// Gets sum of <see cref="DataUsage"/> for all statistics entities
        /// </summary>
        /// <param name="statisticEntities">Statistics entities</param>
        /// <returns>Data usage</returns>
        internal static DataUsage CalculateDataUsage(IEnumerable<StatisticEntity>? statisticEntities)
        {
            // This check matters because Aggregate without a seed throws on an empty sequence.
            // Empty input gives a DataUsage with default counters.
            if (!statisticEntities.Any())
            {
                Logger.Verbose("Statistic entities is null or empty");
                return new DataUsage();
            }
            // The input is enumerated once per counter, three times in all. Example: downloads of
            // 100, 250 and 50 bytes sum to 400.
            var totalDownloaded = statisticEntities
                .Select(_ => _.DownloadedBytes)
                .Aggregate((t, i) => t + i);
            var totalUploaded = statisticEntities
                .Select(_ => _.UploadedBytes)
                .Aggregate((t, i) => t + i);
            var totalSaved = statisticEntities
                .Select(_ => _.SavedBytes)
                .Aggregate((t, i) => t + i);

            return new DataUsage
            {
                UploadedBytes = totalUploaded,
                DownloadedBytes = totalDownloaded,
                SavedBytes = totalSaved
            };
        }

        /// <summary>
        /// Works the same way for the three request counters. Empty input returns a default
        /// Traffic.
        /// </summary>
        internal static Traffic CalculateTraffic(IEnumerable<StatisticEntity>? statisticEntities)
        {
            if (!statisticEntities.Any())
            {
                Logger.Verbose("Statistic entities is null or empty");
                return new Traffic();
            }
            var totalAdsRequests = statisticEntities
                .Select(_ => _.AdsRequests)
                .Aggregate((t, i) => t + i);
            var totalTrackersRequests = statisticEntities
                .Select(_ => _.TrackersRequests)
                .Aggregate((t, i) => t + i);
            var totalRequests = statisticEntities
                .Select(_ => _.TotalRequests)
                .Aggregate((t, i) => t + i);

            return new Traffic
            {
                AdsRequests = totalAdsRequests,
                TrackersRequests = totalTrackersRequests,
                TotalRequests = totalRequests
            };
        }

        /// <summary>
        /// Overload that sums existing Traffic values in the same way.
        /// </summary>
        internal static Traffic CalculateTraffic(IEnumerable<Traffic>? traffics)
        {
            if (!traffics.Any())
            {
                Logger.Verbose("Traffic entities is null or empty");
                return new Traffic();
            }
            var totalAdsRequests = traffics
                .Select(_ => _.AdsRequests)
                .Aggregate((t, i) => t + i);
            var totalTrackersRequests = traffics
                .Select(_ => _.TrackersRequests)
                .Aggregate((t, i) => t + i);
            var totalRequests = traffics
                .Select(_ => _.TotalRequests)
                .Aggregate((t, i) => t + i);

            return new Traffic
            {
                AdsRequests = totalAdsRequests,
                TrackersRequests = totalTrackersRequests,
                TotalRequests = totalRequests
            };
        }

        /// <summary>
        /// Gets statistic key
        /// </summary>
        /// <param name="statisticEntity">Statistic entity</param>
        public static string GetStatisticKey(StatisticEntity statisticEntity)
        {
            // DomainId and CompanyId are not in the key, so records that differ only in domain or
            // company get the same key and are merged by DataAggregatorBase.
            return GetStatisticKey(statisticEntity.StatisticDateTime, statisticEntity.SubdomainId, statisticEntity.AppUid);
        }

        private static string GetStatisticKey(DateTime statisticDateTime, uint subdomainId, string appUid)
        {
            var formattedDateTime = statisticDateTime.ToString(TIMESTAMP_FORMAT);
            // For subdomain 7 and app uid "dns" the key is the formatted timestamp followed by
            // "_7_dns".
            return string.Format("{0}_{1}_{2}", formattedDateTime, subdomainId, appUid);
        }



        /// <summary>
        /// Checks if app isn't exist
        /// </summary>
        public static bool IsAppRemoved(string appPath)
        {
            if (!PathUtils.IsPathExists(appPath))
            {
                Logger.Trace("Path {0} isn't exist!", appPath);
                return true;
            }

            bool isDirectory;
            try
            {
                // The path can vanish after the existence check, and a FileNotFoundException here
                // is treated like a missing path.
                isDirectory = FileUtils.IsDirectory(appPath);
            }
            catch (FileNotFoundException)
            {
                Logger.Trace("File Not found {0} for counting statistics");
                return true;
            }

            if (isDirectory)
            {
                // A folder counts as removed only when no file exists anywhere beneath it, so
                // empty subfolders do not keep it.
                return !Directory.EnumerateFiles(appPath,@"*.*",SearchOption.AllDirectories).Any();
            }

            return !File.Exists(appPath);
        }

        public static bool IsSystemApplicationPath(string appPath)
        {
            // Each entry is checked with a case-insensitive prefix test, and the first match
            // returns true.
            foreach (var systemPath in SystemPaths)
            {
                if (StringUtils.StartsWithIgnoreCase(appPath, systemPath))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Filled once on first use of the class from the running machine's Windows and system
        /// folders.
        /// </summary>
        private static readonly string[] SystemPaths =
        {
            Environment.GetFolderPath(Environment.SpecialFolder.System),
            Environment.GetFolderPath(Environment.SpecialFolder.Windows)
        };
    }
}
