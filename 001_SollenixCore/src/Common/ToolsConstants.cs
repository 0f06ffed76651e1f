/*
 * Collects the file name, command-line switches and timeout used to run the tools executable, plus
 * the pattern for reading its reported output. Switches select a driver or certificate operation,
 * with wfp and tdi naming a driver type.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Sollenix.Core.Common
{
    internal static class ToolsConstants
    {
        /// <summary>
        /// Milliseconds; 120000 is two minutes.
        /// </summary>
        internal const int CMD_EXECUTE_COMMAND_TIMEOUT = 120000;

        internal const string TOOLS_EXECUTABLE_NAME = "Sollenix.Core.Tools.exe";
        /// <summary>
        /// Resolved once from the application's base directory, so the tools executable must sit
        /// there.
        /// </summary>
        internal static readonly string ToolsExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, TOOLS_EXECUTABLE_NAME);

        internal const string SERVICE_CONTROL = "sc";

        internal const string ARG_DRV_INSTALL = "/drv_install";
        internal const string ARG_DRV_UNINSTALL = "/drv_uninstall";

        internal const string ARG_CERT_INSTALL = "/cert_install";
        internal const string ARG_CERT_UNINSTALL = "/cert_uninstall";
        internal const string ARG_CERT_IS_INSTALLED = "/cert_is_installed";
        internal const string ARG_CERT_OLD_UNINSTALL = "/cert_old_uninstall";

        internal const string ARG_DRIVER_TYPE_WFP = "wfp";
        internal const string ARG_DRIVER_TYPE_TDI = "tdi";

        internal const string COMMAND_OUTPUT_TEMPLATE = "command output is %{0}%";
        /// <summary>
        /// Formatting with (.+) gives "command output is %(.+)%"; the greedy group runs to the last
        /// % on a line.
        /// </summary>
        internal static readonly Regex CommandOutputRegex = new Regex(string.Format(COMMAND_OUTPUT_TEMPLATE, "(.+)"), RegexOptions.Compiled);
        
    }
}
