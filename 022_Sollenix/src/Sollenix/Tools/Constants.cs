namespace Sollenix.Tools
{
    /// <summary>
    /// The constants.
    /// </summary>
    public static class Constants
    {
        #region Constants

        /// <summary>
        /// Number of days log files are meant to be kept.
        /// </summary>
        public const int MAX_STORING_LOG_DAYS = 3;

        /// <summary>
        /// The command execution timeout.
        /// </summary>
        public const int CMD_EXECUTE_COMMAND_TIMEOUT = 120000;

        /// <summary>
        /// The tools path.
        /// </summary>
        public const string TOOLS_PATH = "Sollenix.Tools.exe";

        /// <summary>
        /// Service name; it must match the name the service was installed under for the service
        /// commands to find it.
        /// </summary>
        public const string SOLLENIX_WINDOWS_SERVICE_NAME = "Sollenix Service";

        public const string ARG_RUN_SERVICE = "/runService";

        public const string ARG_STOP_SERVICE = "/stopService";

        public const string ARG_INSTALL = "/install";

        public const string ARG_UNINSTALL = "/uninstall";

        /// <summary>
        /// Same switch that SollenixTools passes when it runs itself to remove the filtering layer.
        /// </summary>
        public const string ARG_LSP_UNINSTALL = "/u";

        public const string ARG_DRIVER_TYPE_AUTO = "auto";

        public const string ARG_DRIVER_TYPE_WFP = "wfp";

        public const string ARG_DRIVER_TYPE_TDI = "tdi";

        public const string OK = "OK";

        #endregion
    }
}
