namespace Sollenix.Burn.Commons
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Security.Principal;

    public static class ProcessUtils
    {
        /// <summary>
        /// True when the installer runs as LocalSystem, as it does when started by a deployment tool.
        /// </summary>
        public static bool CheckIsCurrentProcessRunFromSystem()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                return identity.IsSystem;
            }
        }

        public static Process FindProcess(string processName)
        {
            return FindAllProcesses(processName).FirstOrDefault();
        }

        public static List<Process> FindAllProcesses(string processName)
        {
            return Process.GetProcessesByName(processName).ToList();
        }
    }
}
