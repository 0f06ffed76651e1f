namespace SolleNix.Utils.Common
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

        /// <summary>
        /// Under HKLM: the custom actions (019) open it with Registry.LocalMachine and add reboot-time commands to it.
        /// </summary>
        public const string CURRENT_VERSION_RUN_ONCE_KEY = CURRENT_VERSION_RUN_KEY + @"\RunOnce";

        /// <summary>
        /// With the hive name: the custom actions (019) read it with RegistryUtils.GetValue and strip "HKEY_LOCAL_MACHINE\".
        /// </summary>
        /// <summary>
        /// The user's personalization settings, where Windows keeps whether apps and the system use the light theme.
        /// </summary>
        public const string PERSONALIZE_WINDOWS_THEMES_KEY = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Themes\Personalize";

        public const string HKLM_SOFTWARE_KEY = @"HKEY_LOCAL_MACHINE\SOFTWARE";

        /// <summary>
        /// Under HKLM: the 32-bit (WOW64) software hive on x64, where 031's upgrade finds the obsolete product keys;
        /// the path as 022's LocalConstants give the WOW6432Node keys.
        /// </summary>
        public const string SOFTWARE_64_KEY = @"SOFTWARE\WOW6432Node\";

        /// <summary>
        /// With the hive name, as 028's Sollenix.Global.Constants.SOLLENIX_REG_KEY: Sollenix.Commons.Constants.SOLLENIX_REGISTRY_KEY.
        /// </summary>
        public const string SOLLENIX_REG_KEY = @"HKEY_LOCAL_MACHINE\Software\Sollenix";

        /// <summary>
        /// The VPN product's registry key (038 VpnUtils reads its InstallDir); its value is not in the first commit,
        /// so it stands under its own name (no such key exists: VpnUtils reads "not installed").
        /// </summary>
        public const string SOLLENIX_VPN_KEY = "SOLLENIX_VPN_KEY";

        /// <summary>
        /// The VPN product's earlier registry key, read when SOLLENIX_VPN_KEY is missing; value not in the first commit, as above.
        /// </summary>
        public const string OLD_SOLLENIX_VPN_KEY = "OLD_SOLLENIX_VPN_KEY";
    }
}
