/*
 * On 64-bit operating systems only, passes this assembly's own location and the "/u" switch to
 * WindowsTools.ExecuteCommand; on 32-bit systems the call does nothing.
 */
namespace Sollenix.Tools
{
    #region

    using System;
    using System.Reflection;
    using Sollenix.Commons.Windows;

    #endregion

    public static class SollenixTools
    {
        [Obsolete]
        public static void UninstallLsp()
        {
            if (!Environment.Is64BitOperatingSystem)
            {
                return;
            }
            ExecuteCommandNonQuery("/u");
        }

        private static void ExecuteCommandNonQuery(string command)
        {
            // CodeBase gives the location as a file URI, not a plain path.
            var path = Assembly.GetExecutingAssembly().CodeBase;
            WindowsTools.ExecuteCommand(path, command, true, 120000, true);
        }
    }
}
