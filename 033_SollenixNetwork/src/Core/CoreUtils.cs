namespace Sollenix.Network.Core
{
    using System;

    using Sollenix.Core;
    using Sollenix.Core.Api.ProxyServer.Configs;
    using Sollenix.Core.Helpers;
    using Sollenix.Core.Utils;

    using SolleNix.Utils.Windows;

    /// <summary>
    /// The core helpers the service calls as Network.Core.CoreUtils; each stands in the core bindings under
    /// another name (CoreLibs, ProxyUtils), which this class names.
    /// </summary>
    public static class CoreUtils
    {
        public static CoreVersions GetVersions() => CoreLibs.GetVersions();

        public static DefaultFilteringSettings GetDefaultFilteringSettings() => CoreLibs.GetDefaultFilteringSettings();

        public static string GetTld1(string host) => ProxyUtils.GetTld1Domain(host);

        public static void InvokeNativeCrash() => ProxyUtils.InvokeNativeCrash();

        /// <summary>
        /// The executable path of the first running process of that name, or null when none runs
        /// or its module can't be read; no core binding holds it, so it reads the process list.
        /// </summary>
        public static string GetProcessExeFilePath(string processName)
        {
            if (string.IsNullOrEmpty(processName))
                return null;

            try
            {
                return ProcessUtils.FindProcess(processName, true)?.MainModule?.FileName;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
