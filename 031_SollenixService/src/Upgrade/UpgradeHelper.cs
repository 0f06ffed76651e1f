using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolleNix.Utils.Base.Utils;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Settings;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Settings;
using Ref = Sollenix.Global.Model.Ai.AiReferenceRecord;

namespace Sollenix.Service.Upgrade
{
    public static class UpgradeHelper
    {
        /// <summary>
        /// Adds Sollenix to startup
        /// </summary>
        /// <param name="advancedSettingsService"> Advanced settings service</param>
        public static void AddToStartup(IAdvancedSettingsService advancedSettingsService)
        {
            // A missing entry or a non-bool value gives null, which counts as false.
            var startupEnabled = advancedSettingsService.GetAdvancedSettings().AdvancedSettingsEntries
                .Where(s => s.Key == Ref.ADVANCED_SETTINGS_ADD_TO_STARTUP)
                .Select(s => s.Value)
                .FirstOrDefault() as bool?;

            // When the startup setting is on, the app starts with no extra argument; otherwise the
            // argument that starts it without its window (/nosplash) is appended with a leading space.
            var launchMinimized = startupEnabled.GetValueOrDefault()
                ? string.Empty
                : $" {Sollenix.Commons.StartupFlags.ARG_NO_SPLASH}";

            SolleNix.Utils.Base.Utils.WindowsTools.AddToStartup(
                Global.Constants.STARTUP_KEY,
                launchMinimized,
                Locations.SollenixExecutablePath);
        }

        /// <summary>
        /// Converts the isDns flag into the <see cref="FilterSubscriptionType"/> enum
        /// </summary>
        /// <param name="isDns">Is DNS flag</param>
        /// <returns>Filter subscription type</returns>
        public static FilterSubscriptionType IsDnsToFilterSubscriptionType(bool isDns)
        {
            // True maps to DNS filters, false to the standard (ad-blocking) ones; there is no third outcome.
            return isDns ? FilterSubscriptionType.Dns : FilterSubscriptionType.Standard;
        }

        /// <summary>
        /// Finds known application by executable name
        /// </summary>
        /// <param name="appPath">Application path</param>
        /// <param name="knownApplications">List of known applications where to find the app with the specified executable file</param>
        /// <returns>Known application or null</returns>
        public static KnownApplication FindKnownApplicationByExecutableName(string appPath, IEnumerable<KnownApplication> knownApplications)
        {
            // Null or empty paths and a null list both give null rather than throwing.
            if (string.IsNullOrEmpty(appPath))
            {
                SolleNix.Utils.Base.Logging.Logger.Warn($"[FindKnownApplicationByExecutableName] Application path is null or empty");
                return null;
            }

            if (knownApplications == null)
            {
                SolleNix.Utils.Base.Logging.Logger.Warn($"[FindKnownApplicationByExecutableName] List of known applications is null for {appPath}");
                return null;
            }

            // Only the file name is compared, case-insensitively, so the same executable matches
            // from any folder.
            var exeName = Path.GetFileName(appPath);
            // Applications with a null executable list never match; the first match in list order
            // wins.
            return knownApplications.FirstOrDefault(a =>
                a.ExecutableNames?.Exists(e => e.EqualsIgnoreCase(exeName)) == true);
        }

        /// <summary>
        /// Gets applications list by type safety - returns an empty list if value does not exist
        /// </summary>
        /// <param name="applicationsLists">Application lists to get data from</param>
        /// <param name="listType">List type to get</param>
        /// <returns>Application list</returns>
        public static List<KnownApplication> GetKnownApplicationsList(Dictionary<ApplicationsListType, List<KnownApplication>> applicationsLists, ApplicationsListType listType)
        {
            // A missing key or a null list both give a fresh empty list, so callers can iterate
            // without checks; adding to that empty list does not change the dictionary.
            return applicationsLists.TryGetValue(listType, out var list) ? list ?? new List<KnownApplication>() : new List<KnownApplication>();
        }
    }
}
