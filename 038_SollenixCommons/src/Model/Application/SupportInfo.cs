/*
 * Gathers diagnostic material for a support report. A caller fills the string properties, then
 * calls Initialize with a temp directory. Initialize writes three files in order: a zip of the
 * recent log content, a state text built from the properties, and a text of additional settings.
 * After each write succeeds, its path and display name are recorded in ExtendedInfoFilesPaths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Sollenix.Commons.Resources;
using Sollenix.Commons.Settings;
using Sollenix.Commons.Utils;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Common;
using SolleNix.Utils.Files;
using Newtonsoft.Json;
using SolleNix.Utils.Feedback;
using FileUtils = SolleNix.Utils.Files.FileUtils;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Commons.Model.Application
{
    public class SupportInfo
    {
        #region Constants

        /// <summary>
        /// Passed as the count argument to FeedbackUtils.GetLogsContent once per log, so each log
        /// is limited on its own.
        /// </summary>
        private const int LOGS_COUNT = 500;
        private const string LOGS_ARCHIVE_NAME = "logs.zip";
        private const string DEBUG_FILE_NAME = "debug.txt";
        private const string STATE_FILE_NAME = "state.txt";

        #endregion

        #region Private fields

        /// <summary>
        /// Names are kept without extension. The same base name locates the source in the log
        /// directory and, with LOG_FILE_EXTENSION appended, names the copy that goes into the zip.
        /// </summary>
        private readonly string[] m_logFilesNames =
        {
            Path.GetFileNameWithoutExtension(Logger.AsyncLogName),
            Path.GetFileNameWithoutExtension(Logger.NewAsyncLogName),
            Path.GetFileNameWithoutExtension(Logger.BeforeRestartLogName),
            Path.GetFileNameWithoutExtension(Logger.LogPartName)
        };

        /// <summary>
        /// Maps the full path of each written file to the name it is listed under. An entry is
        /// added only after its file has been written.
        /// </summary>
        private readonly Dictionary<string, string> m_extendedInfoFilesPathes = new Dictionary<string, string>();

        #endregion

        #region Public methods

        public void Initialize(TempDirectory tempFilesDirectory)
        {
            Logger.InfoBeforeCall();

            try
            {
                CreateDebugLogFile(tempFilesDirectory.Path);
                CreateStateFile(tempFilesDirectory.Path);
                CreateAdditionalSettingsFile(tempFilesDirectory.Path);
            }
            catch (Exception ex)
            {
                // Any failure is logged as a warning and ends the run, and the after-call log line
                // is skipped. Entries already added stay, so a failed state file still leaves the
                // log archive listed. A second call with the same directory stops here too,
                // because Dictionary.Add throws on the repeated path.
                Logger.QuietWarn(ex, "Failed to use temp directory");
                return;
            }

            Logger.InfoAfterCall();
        }

        public string GetApplicationState()
        {
            var sb = new StringBuilder();
            // Writes one labelled line per property. A null property leaves only its label, since
            // string concatenation treats null as empty.
            sb.AppendLine(Strings.STATE_FILE_OS_VERISON + OsVersion);
            sb.AppendLine(Strings.STATE_FILE_DOT_NET + DotNetVersion);
            sb.AppendLine(Strings.STATE_FILE_APP_ID + ApplicationId);
            sb.AppendLine(Strings.STATE_FILE_LANGUAGE + Language);
            sb.AppendLine(Strings.STATE_FILE_VERSION + AppVersion);
            sb.AppendLine(Strings.STATE_FILE_CORE_VERSIONS + CoreVersions);
            sb.AppendLine(Strings.STATE_FILE_MAIN_SETTINGS + MainSettings);
            sb.AppendLine(Strings.STATE_FILE_ADVANCED_SETTINGS + AdvancedSettings);
            return sb.ToString();
        }

        #endregion

        #region Private methods

        private void CreateStateFile(string tempFilesPath)
        {
            var stateFilePath = FileUtils.CreateValidPath(tempFilesPath, STATE_FILE_NAME);

            try
            {
                var stateString = GetApplicationState();
                File.WriteAllText(stateFilePath, stateString);
            }
            catch (Exception ex)
            {
                // The error is logged here and rethrown, so Initialize skips the remaining files.
                Logger.Error("Failed to create state file: ", ex);
                throw;
            }

            // Reached only when the write succeeded, so the listed state file always exists.
            ExtendedInfoFilesPaths.Add(stateFilePath, STATE_FILE_NAME);
        }

        private void CreateAdditionalSettingsFile(string tempFilesPath)
        {
            // Locations.AdditionalSettingsFile serves both as the file name in the temp directory
            // and as the name it is listed under.
            var additionalSettingsFilePath = FileUtils.CreateValidPath(tempFilesPath, Locations.AdditionalSettingsFile);

            try
            {
                var additionalSettingsString = GetAdditionalSettings();
                File.WriteAllText(additionalSettingsFilePath, additionalSettingsString);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to create additional settings file: ", ex);
                throw;
            }

            ExtendedInfoFilesPaths.Add(additionalSettingsFilePath, Locations.AdditionalSettingsFile);
        }

        private void CreateDebugLogFile(string tempFilesPath)
        {
            var debugLogFilePath = FileUtils.CreateValidPath(tempFilesPath, LOGS_ARCHIVE_NAME);
            // The log copies go into a separate working directory, which is zipped as a whole into
            // logs.zip in the temp directory. The using block disposes it when the block ends, on
            // failure as well.
            using (var workingDirectory = TempDirectory.Create(true))
            {
                try
                {
                    foreach (var logName in m_logFilesNames)
                    {
                        var logFile = Path.Combine(Locations.LogDirectoryLocation, logName);
                        var logContent = FeedbackUtils.GetLogsContent(new[] { logFile }, LOGS_COUNT);
                        File.WriteAllText(FileUtils.CreateValidPath(workingDirectory.Path, logName + Strings.LOG_FILE_EXTENSION), logContent);
                    }

                    ZipUtils.Zip(new List<string> {workingDirectory.Path}, debugLogFilePath);
                }
                catch (Exception ex)
                {
                    Logger.Error("Failed to create debug log file: ", ex);
                    throw;
                }
            }

            ExtendedInfoFilesPaths.Add(debugLogFilePath, LOGS_ARCHIVE_NAME);
        }

        private string GetAdditionalSettings()
        {
            var sb = new StringBuilder();
            // AdditionalSettings, Tasks and Drivers are passed as format arguments 0, 1 and 2 of
            // the template resource.
            sb.AppendFormat(Strings.ADDITIONAL_SETTINGS_STRINGS_TEMPLATE, AdditionalSettings, Tasks, Drivers);
            return sb.ToString();
        }

        #endregion

        #region Public properties

        public string MainSettings { get; set; }

        public string OsVersion { get; set; }

        public string DotNetVersion { get; set; }

        public string ApplicationId { get; set; }

        public string Language { get; set; }

        public string AppVersion { get; set; }

        public string Tasks { get; set; }

        public string Drivers { get; set; }

        public string AdditionalSettings { get; set; }

        public string AdvancedSettings { get; set; }

        public string CoreVersions { get; set; }

        /// <summary>
        /// Returns the field itself, not a copy, so callers see the entries Initialize adds and can
        /// change them.
        /// </summary>
        public Dictionary<string, string> ExtendedInfoFilesPaths => m_extendedInfoFilesPathes;

        #endregion
    }
}
