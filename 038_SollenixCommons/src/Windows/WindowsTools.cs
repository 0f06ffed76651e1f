using System;
using System.IO;
using SolleNix.Utils.Windows.Helpers;

namespace Sollenix.Commons.Windows
{
    /// <summary>
    /// Windows version checks and process helpers that the domain, filter and safe-browsing parts call.
    /// </summary>
    public static class WindowsTools
    {
        /// <summary>
        /// The real Windows version (read from the registry); 0.0 on other systems.
        /// </summary>
        private static Version OsVersion
        {
            get
            {
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    return new Version(0, 0);
                }

                var version = PlatformUtils.GetOSVersion();
                return new Version(version.Item1, version.Item2);
            }
        }

        public static bool IsWindows7 => OsVersion.Major == 6 && OsVersion.Minor == 1;

        public static bool IsWindows7OrNewer => OsVersion >= new Version(6, 1);

        public static bool IsWindows8 => OsVersion.Major == 6 && (OsVersion.Minor == 2 || OsVersion.Minor == 3);

        public static bool IsWindows10 => OsVersion.Major >= 10;

        public static bool IsX86System => SolleNix.Utils.Base.Utils.WindowsTools.IsX86System;

        /// <summary>
        /// Runs a program; when waitForExit is set, returns its output (see Sollenix.Shared.WindowsTools.ExecuteCommand).
        /// </summary>
        public static string ExecuteCommand(string fileName, string arguments, bool waitForExit, int timeoutMs, bool isWindowHidden)
        {
            return Sollenix.Shared.WindowsTools.ExecuteCommand(fileName, arguments, waitForExit, timeoutMs, isWindowHidden);
        }

        /// <summary>
        /// Runs a program built for any CPU (the tools executable) as ExecuteCommand does.
        /// </summary>
        public static string ExecuteCommandAnyCpu(string fileName, string arguments, bool waitForExit, int timeoutMs, bool isWindowHidden)
        {
            return ExecuteCommand(fileName, arguments, waitForExit, timeoutMs, isWindowHidden);
        }

        public static string GetTempPath()
        {
            return Path.GetTempPath();
        }

        public static string GetUserNameByPid(int processId)
        {
            return SolleNix.Utils.Base.Utils.WindowsTools.GetUserNameByPid(processId);
        }
    }
}
