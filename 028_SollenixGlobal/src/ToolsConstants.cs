using Sollenix.Global;

namespace Sollenix.Global
{
    public class ToolsConstants
    {
        #region Constants

        /// <summary>
        /// SolleNix max period of storing log files.
        /// </summary>
        public const int MAX_STORING_LOG_DAYS = 3;

        /// <summary>
        /// Executable name of the tools process that takes the ARG_* arguments below.
        /// </summary>
        public const string TOOLS_EXECUTABLE_NAME = @"Sollenix.Tools.exe";

        public static readonly string TOOLS_EXECUTABLE_PATH = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, TOOLS_EXECUTABLE_NAME);

        /// <summary>
        /// Tools run service argument.
        /// </summary>
        public const string ARG_RUN_SERVICE = "/runService";

        /// <summary>
        /// Tools uninstall argument.
        /// </summary>
        public const string ARG_UNINSTALL = "/uninstall";

        /// <summary>
        /// Stop service command.
        /// </summary>
        public const string ARG_STOP_SERVICE = "/stopService";

        /// <summary>
        /// Sollenix tools execute custom protocol action.
        /// </summary>
        public const string ARG_CUSTOM_PROTOCOL = "/customProtocol";

        /// <summary>
        /// Arguments are matched as exact strings, so changing a value breaks callers that pass the
        /// old one.
        /// </summary>
        public const string ARG_REMOVE_CERTIFICATES = "/removeCert";

        //to remove pre-1.7 drv
        public const string ARG_UNINSTALL_DRV = "/uninstallDrv";

        /// <summary>
        /// The browser extension host executable name.
        /// </summary>
        public const string BROWSER_EXTENSION_HOST_EXECUTABLE_NAME = "Sollenix.BrowserExtensionHost.exe";

        /// <summary>
        /// Browser extension host registration key.
        /// </summary>
        public const string BROWSER_EXTENSION_HOST_NAME = "com.sollenix.browser_extension_host.nm";

        /// <summary>
        /// Browser extension host description.
        /// </summary>
        public const string BROWSER_EXTENSION_HOST_DESCRIPTION = "Sollenix.BrowserExtensionHost app";

        /// <summary>
        /// MS Edge ids - v1, v2
        /// </summary>
        private static readonly string[] browserExtensionMSEdgeIds =
        {
            "ndgicipnmngnmijpdjfofbieocehlfnj",
            "bgnkhhnnamicmpeenaelnjfhikgbkllg"
        };

        /// <summary>
        /// Chrome ids - v1, v2
        /// </summary>
        private static readonly string[] browserExtensionChromeIds =
        {
            "bgnkhhnnamicmpeenaelnjfhikgbkllg",
            "pnkmfgbkknpjenkcodmgakgceeejaMohog"
        };

        /// <summary>
        /// Firefox ids - v1, v2
        /// </summary>
        private static readonly string[] browserExtensionFirefoxIds =
        {
            "sollenixadblocker@sollenix.com",
            "{d7f5906d-c479-45ab-8ad8-956869d68fc2}"
        };

        /// <summary>
        /// Browser extension host register argument.
        /// </summary>
        public const string BROWSER_EXTENSION_HOST_ARG_REGISTER = "/register";

        /// <summary>
        /// Browser extension host unregister argument.
        /// </summary>
        public const string BROWSER_EXTENSION_HOST_ARG_UNREGISTER = "/unregister";
        #endregion

        #region Properties

        /// <summary>
        /// Returns the shared array itself, so a caller that writes into it changes the ids for
        /// everyone.
        /// </summary>
        public static string[] BrowserExtensionMSEdgeIds => browserExtensionMSEdgeIds;

        /// <summary>
        /// Entries are in v1, v2 order; one id also appears in the Edge list.
        /// </summary>
        public static string[] BrowserExtensionChromeIds => browserExtensionChromeIds;

        /// <summary>
        /// Firefox ids take two forms, an email-style id and a GUID in braces.
        /// </summary>
        public static string[] BrowserExtensionFirefoxIds => browserExtensionFirefoxIds;
        #endregion
    }
}
