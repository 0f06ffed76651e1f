/*
 * Decides whether the application described by a FilteredApplicationUI is installed. A non-empty
 * absolute path settles it by whether a file or directory exists there. Otherwise the
 * application's installed conditions are tried, and only when none is satisfied does it check
 * running processes for one of its executable names. Any exception yields false.
 */
namespace Sollenix.Helpers
{
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;

    using Sollenix.Network.Core;
    using Sollenix.UI.Model;
    using SolleNix.Utils.Common;
    using SolleNix.Utils.Windows;

    /// <summary>
    /// Implements application's installed condition methods
    /// </summary>
    public abstract class ApplicationInstalledConditionChecker
    {
        #region Public methods

        /// <summary>
        /// Returns the application is installed or not
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInstalled(FilteredApplicationUI application)
        {
            bool isInstalled;

            // Any exception, including one from a null application, is swallowed and reported as
            // not installed.
            try
            {
                var appDirectoryPath = application.AbsolutePath;

                if (!string.IsNullOrEmpty(appDirectoryPath))
                {
                    // When a path is present, only this check decides; installed conditions and
                    // running processes are never consulted.
                    return File.Exists(appDirectoryPath) || Directory.Exists(appDirectoryPath);
                }

                // Check application's accordance with the rules:
                var installedConditions = application.InstalledConditions;

                // Any stops at the first satisfied condition. A null or empty list falls through
                // to the process check.
                if (installedConditions != null && installedConditions.Any(x => x.IsSatisfied()))
                {
                    isInstalled = true;
                }
                else
                {
                    // Default value
                    isInstalled = IsAnyExecutableRunning(application) && !BrowserUtils.SPECIAL_APP_PATHS_MAPPING.ContainsKey(application.Name);
                }
            }
            catch
            {
                isInstalled = false;
            }

            return isInstalled;
        }

        #endregion

        #region Private methods

        private static bool IsAnyExecutableRunning(FilteredApplicationUI application)
        {
            // A null list leaves nothing to look for, so the application counts as not running.
            if (application.ExecutableNames == null)
            {
                return false;
            }

            return application.ExecutableNames.Any(executableName => CheckIfAppIsRunning(application, executableName));
        }

        /// <summary>
        /// Checks it the application is currently running
        /// </summary>
        /// <param name="application">Application</param>
        /// <param name="executableName">Executable name</param>
        /// <returns>True if running</returns>
        private static bool CheckIfAppIsRunning(FilteredApplicationUI application, string executableName)
        {
            // The process list is fetched again for each executable name tried.
            var runningProcesses = CoreUtils.GetRunningProcessesMeta();

            var isAppDescriptionEmpty = string.IsNullOrEmpty(application.FileDescription);

            foreach (var process in runningProcesses)
            {
                // The description is compared only if both descriptions are known.
                var processDescriptionMatches = isAppDescriptionEmpty
                    || string.IsNullOrEmpty(process.FileDescription)
                    || StringUtils.ContainsIgnoreCase(process.FileDescription, application.FileDescription);

                // We can compare paths if executable path is not empty.
                var exePath = application.AbsolutePath;
                // Via IsInstalled, this method only runs when the absolute path was empty, so this
                // test then passes and only name and description decide.
                var exePathMatches = string.IsNullOrEmpty(exePath)
                    || process.FullPath == exePath;

                // All three tests must hold for a single process, and the first such process ends
                // the scan.
                if (processDescriptionMatches
                    && exePathMatches
                    && StringUtils.EqualsIgnoreCase(executableName, process.Executable))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
