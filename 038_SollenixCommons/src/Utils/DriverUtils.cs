using Sollenix.Commons.Windows;

namespace Sollenix.Commons.Utils
{
    /// <summary>
    /// Utility/helper class for working with drivers.
    /// </summary>
    public static class DriverUtils
    {
        /// <summary>
        /// Checks whether the WFP driver is supported on the current Windows version.
        /// </summary>
        /// <returns>True on Windows 7, 8 or 10; otherwise false.</returns>
        public static bool CheckIsWfpDriverSupported()
        {
            // Any version not matched by these three flags, older or newer, reports false;
            // evaluation stops at the first match.
            return WindowsTools.IsWindows7 || WindowsTools.IsWindows8 || WindowsTools.IsWindows10;
        }
    }
}
