namespace Sollenix.Tools
{
    using System;
    using System.IO;

    public static class Locations
    {
        #region Constants

        /// <summary>
        ///     The program data folder name
        /// </summary>
        private const string PROGRAMDATA_FOLDER = "Sollenix";

        /// <summary>
        ///     The log directory name
        /// </summary>
        private const string LOG_DIRECTORY_NAME = "Logs";

        private const string TOOLS_LOG_FILES_DIRECTORY_NAME = "tools";

        private const string TOOLS_LOG_FILE_BASE_NAME = "tools_{0}";

        #endregion

        #region Public properties

        /// <summary>
        ///     Gets a path to the folder to driver's temp files
        /// </summary>
        public static string DriverTempDirectory
        {
            get
            {
                // Unlike the other getters, this one never creates the NetworkTemp folder itself;
                // only its parent is ensured.
                return Path.Combine(ProgramDataDirectory, "NetworkTemp");
            }
        }

        public static string ToolsLogDirectory
        {
            get
            {
                // Going through LogDirectoryLocation ensures the parent Logs folder exists before
                // tools is created.
                var dir = Path.Combine(LogDirectoryLocation, TOOLS_LOG_FILES_DIRECTORY_NAME);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return dir;
            }
        }

        /// <summary>
        ///     Gets the log directory location.
        /// </summary>
        public static string LogDirectoryLocation
        {
            get
            {
                var dir = Path.Combine(ProgramDataDirectory, LOG_DIRECTORY_NAME);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return dir;
            }
        }

        public static string ProgramDataDirectory
        {
            get
            {
                // Resolves to the machine-wide application data folder plus "Sollenix", shared by
                // all users.
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), PROGRAMDATA_FOLDER);

                // Every getter creates its folder on first access, so reading a path also has the
                // side effect of creating it.
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                return folder;
            }
        }

        /// <summary>
        ///     Gets the path to the UI executable, Sollenix.exe, which is installed beside the tools.
        /// </summary>
        public static string SollenixExecutablePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sollenix.exe"); }
        }

        #endregion

        public static string CreateToolsLogFileName()
        {
            // Uses local time with an unpadded hour, e.g. 5 March 2024 09:07:03 gives
            // "tools_0503202490703".
            return string.Format(TOOLS_LOG_FILE_BASE_NAME, DateTime.Now.ToString("ddMMyyyyHmmss"));
        }
    }
}
