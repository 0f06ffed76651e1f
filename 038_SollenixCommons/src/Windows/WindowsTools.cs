using System;
using System.IO;

namespace Sollenix.Commons.Windows
{
    /// <summary>
    /// Windows version checks and process helpers that the domain, filter and safe-browsing parts call.
    /// </summary>
    public static class WindowsTools
    {
        private static Version OsVersion => SolleNix.Utils.Windows.WindowsTools.OsVersion;

        public static bool IsWindowsShellLoaded() => SolleNix.Utils.Windows.WindowsTools.IsWindowsShellLoaded();

        public static bool IsWindows7 => OsVersion.Major == 6 && OsVersion.Minor == 1;

        public static bool IsWindows7OrNewer => OsVersion >= new Version(6, 1);

        public static bool IsWindows8 => SolleNix.Utils.Windows.WindowsTools.IsWindows8;

        public static bool IsWindows10 => SolleNix.Utils.Windows.WindowsTools.IsWindows10;

        public static bool IsX86System => SolleNix.Utils.Base.Utils.WindowsTools.IsX86System;

        /// <summary>
        /// Runs a program; when waitForExit is set, returns its output (see Sollenix.Shared.WindowsTools.ExecuteCommand).
        /// </summary>
        public static string ExecuteCommand(string fileName, string arguments, bool waitForExit, int timeoutMs = 0, bool isWindowHidden = true)
        {
            return Sollenix.Shared.WindowsTools.ExecuteCommand(fileName, arguments, waitForExit, timeoutMs, isWindowHidden);
        }

        /// <summary>
        /// Runs a program built for any CPU (the tools executable) as ExecuteCommand does. The service
        /// passes two more arguments (false, null) whose meaning no caller or sibling shows; they are unread.
        /// </summary>
        public static string ExecuteCommandAnyCpu(string fileName, string arguments, bool waitForExit, int timeoutMs, bool isWindowHidden, bool flag = false, object option = null)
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
