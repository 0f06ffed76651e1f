namespace Sollenix.Burn
{
    using System;
    using System.IO;

    /// <summary>
    /// Provide the application constants.
    /// </summary>
    public static class Locations
    {
        /// <summary>
        /// The URL to uninstall form.
        /// </summary>
        public const string UNINSTALL_URL = "http://api.vendor.example/uninstall.html";

        /// <summary>
        /// The Sollenix directory name.
        /// </summary>
        public const string DIRECTORY_NAME = "Sollenix";

        /// <summary>
        /// The log directory name.
        /// </summary>
        private const string LOG_DIRECTORY_NAME = "Logs";

        /// <summary>
        /// Gets the path to current user Sollenix directory.
        /// Path example: C:\ProgramData\Sollenix.
        /// </summary>
        public static string SollenixProgramDataDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DIRECTORY_NAME);

        /// <summary>
        /// Gets the path to the roaming user Sollenix directory.
        /// Path example: C:\Documents and Settings\Administrator\Application Data\Sollenix.
        /// </summary>
        public static string SollenixAppDataDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), DIRECTORY_NAME);

        /// <summary>
        /// Gets the path to the roaming user AppData/Logs directory.
        /// Path example: C:\Documents and Settings\Administrator\Application Data\Sollenix\Logs.
        /// </summary>
        public static string AppDataLogDirectory
        {
            // Creating the directory on read means callers can write logs straight away.
            get
            {
                // Example: C:\Users\Administrator\AppData\Roaming\Sollenix\Logs
                var path = Path.Combine(SollenixAppDataDirectory, LOG_DIRECTORY_NAME);

                // CreateDirectory also builds any missing parents and does nothing if the path
                // exists, so this check only skips a call.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                return path;
            }
        }

        /// <summary>
        /// The flag file that tells the program the user agreed to usage data, holding the install's
        /// telemetry id (the program reads it from the same place).
        /// </summary>
        public static string TelemetryEnabledFlagFile => Sollenix.Commons.Settings.Locations.TelemetryEnabledFlagFile;

        /// <summary>
        /// The flag file in which the program keeps its telemetry id.
        /// </summary>
        public static string TelemetryAppIdFlagFile => Sollenix.Commons.Settings.Locations.TelemetryAppIdFlagFile;
    }
}
