/*
 * Exposes facts about this machine. The MAC address, hardware id and domain-plus-machine id are
 * each computed on first read and kept in a static field. The .NET version and the light-theme
 * flag are read from the registry on every access instead. The cache check is a plain null test,
 * so a value that computes to null is computed again on the next read.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using SolleNix.Utils;
using Microsoft.Win32;

namespace Sollenix.Global
{
    public abstract partial class SystemUtils
    {

        #region Private properties

        private static string mac;
        private static string hardwareId;
        private static string computerId;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the MAC-address of the computer.
        /// </summary>
        public static string MacAddress
        {
            get
            {
                if (mac == null)
                {
                    // Takes the first interface whose status is Up, in the order
                    // GetAllNetworkInterfaces lists them. PhysicalAddress.ToString gives hex
                    // digits without separators. If no interface is up, the result stays null.
                    mac = NetworkInterface.GetAllNetworkInterfaces().Where(nic => nic.OperationalStatus == OperationalStatus.Up)
                        .Select(nic => nic.GetPhysicalAddress().ToString())
                        .FirstOrDefault();
                }

                return mac;
            }
        }

        /// <summary>
        /// Gets the hardware id which identifies current computer.
        /// </summary>
        public static string HardwareId
        {
            get
            {
                if (hardwareId == null)
                {
                    // ComputeHardwareId runs once per process unless it returns null.
                    hardwareId = ComputeHardwareId();
                }

                return hardwareId;
            }
        }

        /// <summary>
        /// Gets the computer name.
        /// </summary>
        public static string ComputerId
        {
            get
            {
                if (computerId == null)
                {
                    // Example: domain CORP and machine PC01 give CORP_PC01.
                    computerId = Environment.UserDomainName + "_" + Environment.MachineName;
                }

                return computerId;
            }
        }

        /// <summary>
        /// Returns installed .NET version
        /// </summary>
        public static string DotNetVersion
        {
            get
            {
                // Walks NDP\v4; a missing NDP or v4 key gives "-".
                using (RegistryKey ndpKey = RegistryUtils.OpenSubKey(RegistryHive.LocalMachine,
                    @"SOFTWARE\Microsoft\NET Framework Setup\NDP"))
                {
                    if (ndpKey == null)
                    {
                        return "-";
                    }

                    using (RegistryKey versionKey = ndpKey.OpenSubKey("v4"))
                    {
                        if (versionKey == null)
                        {
                            return "-";
                        }

                        using (RegistryKey fullVersion = versionKey.OpenSubKey("Full"))
                        {
                            // .NET >= 4.5 exists when MajorVersion/MinorVersion removes
                            // here We know that Full folder exists
                            if (fullVersion == null)
                            {
                                return "4.5";
                            }

                            // Both subkeys are opened before either is checked, so the using
                            // blocks dispose them whichever branch returns.
                            using (RegistryKey majorVersionKey =
                                fullVersion.OpenSubKey("MajorVersion"))
                            {

                                using (RegistryKey minorVersionKey =
                                    fullVersion.OpenSubKey("MinorVersion"))
                                {
                                    if (majorVersionKey == null)
                                    {
                                        // Without a MajorVersion subkey the result is "4.5", even
                                        // if a MinorVersion subkey exists.
                                        return "4.5";
                                    }

                                    // Prefers Major under the MajorVersion subkey and falls back
                                    // to a Major value stored directly on Full.
                                    string majorVersion =
                                    majorVersionKey.GetValue("Major")?.ToString() ??
                                    fullVersion.GetValue("Major")?.ToString();

                                    // The ?. lets a missing MinorVersion subkey fall through to
                                    // Full's own Minor value; if both are missing, this is null.
                                    string minorVersion = minorVersionKey?.GetValue("Minor")?.ToString() ??
                                                          fullVersion.GetValue("Minor")?.ToString();

                                    // Example: Major 4 and Minor 8 give "4.8". A null part joins
                                    // as empty, so Major 4 with no Minor gives "4.".
                                    return majorVersion + "." + minorVersion;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks if Windows uses light theme
        /// </summary>
        public static bool IsLightMode
        {
            // Registry.GetValue gives the default 0 when the value is absent and null when the key
            // is absent. The as int? cast means only a stored integer equal to 1 counts as light
            // mode.
            get { return Registry.GetValue(Constants.PERSONALIZE_WINDOWS_THEMES, "AppsUseLightTheme", 0) as int? == 1; }
        }

        #endregion
    }
}
