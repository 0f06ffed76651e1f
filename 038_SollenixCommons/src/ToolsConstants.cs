using System;
using System.IO;
using System.Linq;

namespace Sollenix.Commons
{
    public class ToolsConstants
    {
        /// <summary>
        /// Executable command timeout, default 5 minutes
        /// </summary>
        public const int CMD_EXECUTE_COMMAND_TIMEOUT = 300000;

        public const string TOOLS_EXECUTABLE_NAME = "Sollenix.Tools.exe";
        /// <summary>
        /// Resolved once from the app domain base directory, so the tools executable must sit next
        /// to the running assembly.
        /// </summary>
        public static readonly string TOOLS_EXECUTABLE_PATH = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, TOOLS_EXECUTABLE_NAME);

        #region Browser extension host constants

        /// <summary>
        /// Command-line switches passed to the tools executable; the receiving side must match
        /// these strings exactly.
        /// </summary>
        public const string ARG_DRV_CLEANUP_REBOOT = "/drv_cleanup_reboot";
        public const string ARG_CLEAN_RUN_ONCE = "/clean_runouce";
        public const string ARG_RUN_SERVICE = "/runService";
        public const string ARG_UNINSTALL = "/uninstall";
        public const string ARG_STOP_SERVICE = "/stopService";
        public const string ARG_REMOVE_CERTIFICATES = "/removeCert";

        public const string ARG_CERT_OLD_UNINSTALL = "/cert_old_uninstall";

        public const string BROWSER_EXTENSION_HOST_EXECUTABLE_NAME = "Sollenix.BrowserExtensionHost.exe";
        public const string BROWSER_EXTENSION_HOST_NAME = "com.sollenix.browser_extension_host.nm";
        public const string BROWSER_EXTENSION_HOST_DESCRIPTION = "Sollenix.BrowserExtensionHost app";

        public const string BROWSER_EXTENSION_HOST_ARG_REGISTER = "/register";
        public const string BROWSER_EXTENSION_HOST_ARG_UNREGISTER = "/unregister";

        /// <summary>
        /// Defaults used when the developer config has no override for the matching Browser*Ids
        /// property.
        /// </summary>
        private static readonly string[] DefaultChromeExtensionIds = { "bgnkhhnnamicmpeenaelnjfhikgbkllg" };
        private static readonly string[] DefaultFirefoxExtensionIds = { "sollenixAssistant@sollenix.com" };
        private static readonly string[] DefaultMSEdgeExtensionIds = { "lggaoclagnmjldgjdcckomicomahnmkm" };

        /// <summary>
        /// Read on every access, so a developer config value takes effect without a restart; with
        /// no config entry the single default ID is returned. A new array is built each time, so
        /// callers may modify it freely.
        /// </summary>
        public static string[] BrowserExtensionMSEdgeIds => DeveloperConfigUtils.GetConfigPropertyValue<string>("BrowserExtensionMSEdgeIds", DefaultMSEdgeExtensionIds.ToList()).ToArray();
        public static string[] BrowserExtensionChromeIds => DeveloperConfigUtils.GetConfigPropertyValue<string>("BrowserExtensionChromeIds", DefaultChromeExtensionIds.ToList()).ToArray();
        public static string[] BrowserExtensionFirefoxIds => DeveloperConfigUtils.GetConfigPropertyValue<string>("BrowserExtensionFirefoxIds", DefaultFirefoxExtensionIds.ToList()).ToArray();

        /// <summary>
        /// JSON path of one extension's settings node in a Chromium profile's preferences, with the
        /// extension id as its placeholder (the browser service's example).
        /// </summary>
        public const string IdJsonPathSettings = "$.extensions.settings['{0}']";

        /// <summary>
        /// Keys of an extension entry: its manifest node, and the name and version in it (in
        /// Firefox's extensions.json the version and defaultLocale's name).
        /// </summary>
        public const string ManifestJsonPathSettings = "manifest";
        public const string NameJsonPathSettings = "name";
        public const string VersionJsonPathSettings = "version";
        #endregion
    }
}
