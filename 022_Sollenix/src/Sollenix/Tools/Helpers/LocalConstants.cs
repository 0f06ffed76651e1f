/*
 * Holds registry key paths, registry value names and a wait time for the tool helpers. The
 * resolver in this document passes the Sollenix and uninstall key paths to its base class, in both
 * the native and the WOW6432Node form.
 */
namespace Sollenix.Tools.Helpers
{
    internal static class LocalConstants
    {
        internal const string SOFTWARE_REG_KEY = @"HKEY_LOCAL_MACHINE\Software\";
        internal const string SOLLENIX_REG_KEY = @"HKEY_LOCAL_MACHINE\Software\Sollenix";
        /// <summary>
        /// On 64-bit Windows, HKLM\Software entries written by 32-bit programs appear under
        /// WOW6432Node.
        /// </summary>
        internal const string SOLLENIX_REG_KEY_64 = @"HKEY_LOCAL_MACHINE\Software\WOW6432Node\Sollenix";
        internal const string UNINSTALL_REG_KEY = @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Uninstall\";
        internal const string UNINSTALL_REG_KEY_64 = @"HKEY_LOCAL_MACHINE\Software\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\";
        internal const string BUNDLE_KEY = "BundleKey";
        internal const string BUNDLE_PATH = "BundleCachePath";
        internal const int PROCESS_LONG_WAIT_TIME = 30000;
    }
}
