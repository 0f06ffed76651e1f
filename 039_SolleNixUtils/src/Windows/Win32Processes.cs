using System;
using System.Diagnostics;

namespace SolleNix.Utils.Windows
{
    /// <summary>
    /// Image paths of running processes by id.
    /// </summary>
    public static class Win32Processes
    {
        /// <summary>
        /// Full image path of the process, or null when it has exited or its image can't be read
        /// (without administrator rights that is the case for other users' processes).
        /// </summary>
        /// <summary>
        /// The process's file path, or defaultName when it can't be read (031 ExtensionHostService).
        /// </summary>
        public static string GetProcessName(uint pid, string defaultName) => GetProcessName(pid) ?? defaultName;

        public static string GetProcessName(uint pid, bool hasAdministratorRights = true)
        {
            try
            {
                using (var process = Process.GetProcessById((int)pid))
                {
                    return process.MainModule?.FileName;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
