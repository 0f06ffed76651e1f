namespace SolleNix.Utils.Base.Utils
{
    /// <summary>
    /// Registry paths the installer base (016) shares; each value as its callers use it.
    /// </summary>
    public static class RegistryConstants
    {
        /// <summary>
        /// Under HKLM; the installer appends \Uninstall to it, beside the WOW6432Node uninstall key.
        /// </summary>
        public const string CURRENT_VERSION_RUN_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion";
    }
}
