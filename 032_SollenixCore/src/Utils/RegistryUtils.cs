/*
 * Checks whether a driver has a service entry in the local machine registry, searching the
 * process's default view and then the 64-bit view; any error is reported as not registered.
 */
using Microsoft.Win32;
using System.Linq;

namespace Sollenix.Core.Utils
{
    internal class RegistryUtils
    {
        private const string REGISTRY_DRIVERS_BRANCH = @"SYSTEM\CurrentControlSet\services\";

        /// <summary>
        /// Returns value indicating if driver is correctly registered in registry
        /// </summary>
        internal static bool IsDriverRegistered(string driverName)
        {
            try
            {
                var localMachine = Registry.LocalMachine;
                var localMachineHive = RegistryHive.LocalMachine;

                var servicesKey32 = localMachine.OpenSubKey(REGISTRY_DRIVERS_BRANCH);
                // The 64-bit view is opened separately so that a 32-bit process also sees the
                // native view.
                var servicesKey64 = RegistryKey.OpenBaseKey(localMachineHive, RegistryView.Registry64).OpenSubKey(REGISTRY_DRIVERS_BRANCH);
                
                var keys = new[] { servicesKey32, servicesKey64 };
                foreach (var servicesKey in keys)
                {
                    try
                    {
                        if (servicesKey == null)
                            continue;

                        // Prefix match, so "drv" also matches "drv2"; a null driverName throws
                        // here and is swallowed.
                        var isRegistered = servicesKey.GetSubKeyNames().Any(name => name.StartsWith(driverName));
                        if (isRegistered)
                            return true;
                    }
                    catch (System.Exception) { }
                }
                return false;
            }
            catch
            {
                // Failures opening either key end up here as false.
                return false;
            }
        }
    }
}
