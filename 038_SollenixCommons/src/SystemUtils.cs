/*
 * Derives machine identifiers and environment facts for the rest of the program. MacAddress,
 * HardwareId and ComputerId each compute once and keep the result in a static field, so later
 * calls return the cached string, including an empty one left by a failure. ComputerId combines
 * the private WMI-backed CpuId and BiosId with MacAddress and hashes them together, filling the
 * MAC cache as a side effect. DotNetVersion, IsLightMode and GetOsIdentities read installed
 * runtimes, the theme registry values and the Windows version string afresh on each call.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Text;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Common;
using Microsoft.Win32;

namespace Sollenix.Commons
{
    using Sollenix.Commons.Network;
    using SolleNix.Utils.Base.Clr;
    /// <summary>
    /// System utils class
    /// </summary>
    public static class SystemUtils
    {
        /// <summary>
        /// Cached hash of the qualifying adapters' physical addresses; null means not yet computed,
        /// while string.Empty is a stored failure that is never retried.
        /// </summary>
        private static string macAddress;
        private static string hardwareId;
        /// <summary>
        /// Cached hash of the CPU, baseboard and MAC ids; empty when any of the three was empty or
        /// reading them threw.
        /// </summary>
        private static string computerId;
        private const string appsUseLightTheme = "AppsUseLightTheme";
        private const string systemUsesLightTheme = "SystemUsesLightTheme";
        /// <summary>
        /// Written by each IsLightMode get; the getter never reads it back, so it does not act as a
        /// cache.
        /// </summary>
        private static bool isLightMode;

        /// <summary>
        /// Gets the MAC address of the host.
        /// </summary>
        /// <value>The mac address.</value>
        public static string MacAddress
        {
            get
            {
                try
                {
                    // A null check rather than IsNullOrEmpty, so an empty result from an earlier
                    // failed attempt is returned as is.
                    if (macAddress != null)
                    {
                        return macAddress;
                    }

                    try
                    {
                        var stringBuilder = new StringBuilder();
                        var networkInterfaces = InternetUtils.NetworkInterfaces;
                        foreach (var networkInterface in networkInterfaces)
                        {
                            // Skip loopback network interfaces
                            if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                                continue;

                            // Skip tunnel network interfaces
                            if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Tunnel)
                                continue;

                            // Skip network interfaces that are down
                            if (networkInterface.OperationalStatus != OperationalStatus.Up)
                                continue;

                            // Descriptions are compared case-insensitively, and an adapter with no
                            // description is skipped as well.
                            const string tapAdapterDescriptionPrefix = "tap-adapter";
                            const string tapAdapterVPNDescriptionPrefix = "vpn-tap-service adapter";

                            // Skip tap-adapter-4 and vpn-tap-service for avoid of regular reinstalls
                                if (networkInterface.Description == null ||
                                    networkInterface.Description.StartsWith(tapAdapterDescriptionPrefix, StringComparison.InvariantCultureIgnoreCase)||
                                    networkInterface.Description.StartsWith(tapAdapterVPNDescriptionPrefix, StringComparison.InvariantCultureIgnoreCase))

                                {
                                    continue;
                                }

                            // Appends each remaining adapter's address in enumeration order, so
                            // the hash depends on which adapters are up, and in what order, at the
                            // first call.
                            stringBuilder.Append(networkInterface.GetPhysicalAddress());
                        }

                        // With no qualifying adapter the builder is empty, and the hash of an
                        // empty string is cached rather than an empty result.
                        macAddress = EncodingUtils.GetMd5Hash(stringBuilder.ToString());
                    }
                    catch
                    {
                        macAddress = string.Empty;
                    }

                    return macAddress;
                }
                catch
                {
                    // This outer catch returns empty without writing the cache, so the next call
                    // tries again.
                    return string.Empty;
                }
            }
        }

        public static string HardwareId
        {
            get
            {
                if (hardwareId != null)
                {
                    return hardwareId;
                }

                try
                {
                    // CpuId throws if WMI fails or the property value is null; the catch then
                    // caches an empty id for the rest of the process lifetime.
                    hardwareId = EncodingUtils.GetMd5Hash(CpuId);
                }
                catch
                {
                    hardwareId = string.Empty;
                }

                return hardwareId;
            }
        }

        public static string ComputerId
        {
            get
            {
                if (computerId != null)
                {
                    return computerId;
                }

                try
                {
                    var cpu = CpuId;
                    var bios = BiosId;
                    var mac = MacAddress;
                    // All three parts must be non-empty; for example an empty baseboard serial
                    // makes ComputerId empty even when the CPU and MAC ids are known.
                    if (!string.IsNullOrEmpty(cpu) && !string.IsNullOrEmpty(bios) && !string.IsNullOrEmpty(mac))
                    {
                        computerId = EncodingUtils.GetMd5Hash(cpu + bios + mac);
                    }
                    else
                    {
                        computerId = string.Empty;
                    }
                }
                catch
                {
                    computerId = string.Empty;
                }

                return computerId;
            }
        }

        /// <summary>
        /// Gets cpu id
        /// </summary>
        private static string CpuId
        {
            get
            {
                var cpuInfo = string.Empty;

                //Get Cpu Information
                var managClass = new ManagementClass(WmiConstants.Win32ProcessorClassName);
                var clasCol = managClass.GetInstances();
                foreach (var o in clasCol)
                {
                    var managObj = (ManagementObject) o;
                    if (cpuInfo == string.Empty)
                    {
                        // Only the first processor instance is read, since the break leaves the
                        // loop after it; a null property value throws from ToString into the
                        // caller's catch.
                        cpuInfo = managObj.Properties[WmiConstants.ProcessorUniqueIdProperty].Value.ToString();
                        break;
                    }
                }

                return cpuInfo;
            }
        }

        /// <summary>
        /// Gets the bios id
        /// </summary>
        private static string BiosId
        {
            get
            {
                var id = string.Empty;
                var managClass = new ManagementClass(WmiConstants.Win32BaseboardClassName);
                foreach (var obj in managClass.GetInstances())
                {
                    if (id == string.Empty)
                    {
                        // Same first-instance rule for the baseboard serial; an exception from a
                        // null value is left to ComputerId's catch.
                        id = obj.Properties[WmiConstants.BaseboardSerialNumberProperty].Value.ToString();
                        break;
                    }
                }

                return id;
            }
        }



        /// <summary>
        /// The DotNetVersion property.
        /// </summary>
        public static string DotNetVersion
        {
            get
            {
                try
                {
                    var stringBuilder = new StringBuilder();
                    // Walks every member of the DotNetVersion enum in declaration order and keeps
                    // those the checker reports as installed.
                    var allValues = (SolleNix.Utils.Base.Clr.DotNetVersion[])Enum.GetValues(typeof(SolleNix.Utils.Base.Clr.DotNetVersion));

                    foreach (var value in allValues)
                    {
                        if (DotNetVersionChecker.IsDotNetInstalled(value))
                        {
                            stringBuilder.Append(DotNetVersionChecker.GetVersionFullName(value));
                            stringBuilder.Append(", ");
                        }
                    }
                    return stringBuilder.ToString().Trim();
                }
                catch
                {
                    // Any exception from the checker falls back to the version of the running CLR.
                    return Environment.Version.ToString();
                }
            }
        }

        /// <summary>
        /// Get the value which the system applies to AppsUseLightTheme on the registry value of PERSONALIZE_WINDOWS_THEMES_KEY
        /// </summary>
        public static bool IsLightMode
        {
            get
            {
                
                // The default of -1 marks the AppsUseLightTheme value as absent.
                var valueApps = RegistryUtils.GetValue<int>(RegistryConstants.PERSONALIZE_WINDOWS_THEMES_KEY, appsUseLightTheme, -1);

                // When the per-app value is absent, SystemUsesLightTheme decides, defaulting to 1;
                // any nonzero int converts to true. For example AppsUseLightTheme 0 gives dark,
                // while both values missing gives light.
                isLightMode = System.Convert.ToBoolean(valueApps == -1
                    ? RegistryUtils.GetValue<int>(RegistryConstants.PERSONALIZE_WINDOWS_THEMES_KEY, systemUsesLightTheme, 1)
                    : valueApps);

                return isLightMode;
            }
        }

        /// <summary>
        /// Gets OS identifiers: OS name and OS version as strings
        /// </summary>
        public static void GetOsIdentities(ref string osVersion, ref string osName)
        {
            osVersion = WindowsTools.GetWindowsVersionWithOsName();
            // We have to remove -bit suffix from the version string
            osVersion = osVersion.Replace(@"-bit", "");
            // The name is the text before the first space: for "Windows 10 64-bit", osVersion
            // becomes "Windows 10 64" and osName "Windows".
            osName = osVersion.Split(new[] { ' ' })[0];
        }
    }
}
