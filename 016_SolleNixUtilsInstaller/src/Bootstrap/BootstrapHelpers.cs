/*
 * Static helpers for the installer bootstrapper. They read an installed product's InstallLocation
 * value from the HKLM Uninstall registry area, either for one MSI product code or for the first
 * match in a list. They also run a single-instance check that hooks a callback for later launches,
 * shut down the current thread's WPF dispatcher, and detect a force flag on the command line. The
 * registry readers pass string.Empty as the default value, so callers get an empty string rather
 * than null when nothing is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using SolleNix.Utils.Application;
using Sollenix.Commons.App;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using Microsoft.Win32;

namespace SolleNix.Utils.Installer.Bootstrap
{
    public static class BootstrapHelpers
    {
        /// <summary>
        /// Relative to HKLM: the hive is passed separately as RegistryHive.LocalMachine, and the
        /// product code is appended directly, so this must end with a backslash.
        /// </summary>
        private const string REGISTRY_UNINSTALL_PATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

        /// <summary>
        /// Unlike REGISTRY_UNINSTALL_PATH, this carries the hive name in the string itself, because
        /// it goes to RegistryUtils.GetValue, which takes no separate hive argument.
        /// </summary>
        private const string x86_REGISTRY_UNINSTALL_PATH =
            @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string VPN_REGISTRY_UNINSTALL_PATH =
            @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

        private const string INSTALL_LOCATION = "InstallLocation";

        internal const string VPN_PRODUCT_CODE = "{014DD2B6-1B40-4741-B825-D2A3AD5CDFEA}";

        /// <summary>
        /// Get install location string from registry
        /// </summary>
        /// <param name="msiProductCode"></param>
        /// <returns></returns>
        public static string GetInstallLocationFromRegistry(string msiProductCode)
        {
            // Example: a product code "{X}" gives
            // "SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{X}".
            var uninstallPath = REGISTRY_UNINSTALL_PATH + msiProductCode;
            Logger.Info("Try to find install location in {0}.", uninstallPath);

            return GetRegistryValue(uninstallPath);
        }

        /// <summary>
        /// Tries each product code in list order and returns the first non-empty InstallLocation.
        /// An empty list, or no match, yields string.Empty. isX86 picks both the base path and the
        /// reader, which must stay paired because one path is hive-relative and the other carries
        /// the hive name.
        /// </summary>
        public static string GetInstallLocationFromRegistry(List<string> productCodes, bool isX86)
        {
            var uninstallPath = REGISTRY_UNINSTALL_PATH;
            var registryMethod = new Func<string,string>(RegistryUtilsGetInstallPathMethod);
            if (isX86)
            {
                uninstallPath = x86_REGISTRY_UNINSTALL_PATH;
                registryMethod = RegistryUtilsGetInstallPathMethodForX86;
            }

            // Order matters: if several products are installed, the earliest code in the list
            // wins.
            foreach (var productCode in productCodes)
            {
                var registryPath = uninstallPath + productCode;
                var loc = registryMethod(registryPath);
                if (!String.IsNullOrEmpty(loc))
                {
                    // Logs the base Uninstall path, not the full key of the product code that
                    // matched.
                    Logger.Info("Was able to get location from {0}.", uninstallPath); 
                    return loc;
                }
            }
            Logger.Info("Didn't find installLocation in provided product code list");
            return string.Empty;
        }

        private static string RegistryUtilsGetInstallPathMethod(string path)
        {
            return RegistryUtils.GetValueExt(RegistryHive.LocalMachine, path, INSTALL_LOCATION,
                string.Empty);
        }
        private static string RegistryUtilsGetInstallPathMethodForX86(string path)
        {
            return RegistryUtils.GetValue(path, INSTALL_LOCATION,
                string.Empty);
        }

        private static string GetRegistryValue(string uninstallPath)
        {
            return RegistryUtils.GetValueExt(RegistryHive.LocalMachine, uninstallPath, INSTALL_LOCATION,
                string.Empty);
        }


        /// <summary>
        /// Check if this is a single instance application
        /// </summary>
        /// <returns></returns>
        public static bool CheckIsSingleInstance(string mutexInstallerId, EventHandler<EventArgs> onOtherInstanceDetect)
        {
            // Any exception from acquiring the mutex is logged and treated as "not single
            // instance", so the caller shuts down as if another copy were running.
            try
            {
                var isMutexAcquired = SingleInstanceApp.Acquire(mutexInstallerId);
                // The handler is not subscribed in this case, so only the instance that holds the
                // mutex gets notified of later launches.
                if (!isMutexAcquired)
                    return false;

                Logger.Info(@"Mutex was acquired successfully, starting application");
                SingleInstanceApp.OtherApplicationStarted += onOtherInstanceDetect;
                return true;
            }
            catch (Exception ex)
            {
                Logger.Info(@"Cannot check if this is single instance: {0}", ex.FormatException());
            }
            return false;
        }

        /// <summary>
        /// Shut down the current dispatcher
        /// </summary>
        public static void DestroyDispatcher()
        {
            try
            {
                // Dispatcher.CurrentDispatcher belongs to the calling thread, so this shuts down
                // that thread's dispatcher only; errors are logged and swallowed.
                Dispatcher.CurrentDispatcher.InvokeShutdown();
            }
            catch (Exception ex)
            {
                Logger.Info(@"Error on destroy dispatcher: {0}", ex);
            }
        }

        public static bool IsForcedUpdate()
        {
            // Exact, case-sensitive match on a whole argument, so "/f" or "/F:x" do not count.
            return Environment.GetCommandLineArgs().Contains("/F");
        }
    }
}
