namespace SolleNix.Utils.Service
{
    using System;
    using System.Security.Principal;
    using Microsoft.Win32;

    /// <summary>
    /// Whether User Account Control is on (the EnableLUA policy value, on unless set to 0).
    /// </summary>
    public static class UacUtil
    {
        public static bool IsUACEnabled
        {
            get
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System"))
                {
                    return Convert.ToInt32(key?.GetValue("EnableLUA") ?? 1) != 0;
                }
            }
        }
    }

    public static class IdentityHelper
    {
        /// <summary>
        /// Whether the process runs with the administrators' rights.
        /// </summary>
        public static bool IsAdmin()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
    }
}
