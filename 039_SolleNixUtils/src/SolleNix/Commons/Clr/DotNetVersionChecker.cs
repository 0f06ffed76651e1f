/*
 * Reports whether a given .NET Framework release is present by reading the framework setup keys
 * under HKEY_LOCAL_MACHINE, and maps release enum values to display names. IsDotNetInstalled first
 * range-checks the enum against Net20..Net452, then CheckRegistry picks a subkey, value name and
 * minimum for that release and compares the stored integer. The helpers are static and keep no
 * state.
 */
using System;
using Microsoft.Win32;

namespace Sollenix.Commons.Clr
{
    public abstract class DotNetVersionChecker
    {
        /// <summary>
        /// Check .NET version is installed
        /// </summary>
        /// <param name="version">.NET version</param>
        /// <returns>True if specified .net version is installed</returns>
        public static bool IsDotNetInstalled(DotNetVersion version)
        {
            return IsCorrect(version) && CheckRegistry(version);
        }

        /// <summary>
        /// Get versioin full name by id
        /// </summary>
        /// <param name="version">.net version id</param>
        /// <returns> Returns format i.e. .Net 3.5 </returns>
        public static string GetVersionFullName(DotNetVersion version)
        {
            return Net(version);
        }

        /// <summary>
        /// Returns null for any value without a case, including ones cast from other integers.
        /// </summary>
        private static string Net(DotNetVersion dotNetVersion)
        {
            switch (dotNetVersion)
            {
                case DotNetVersion.Net20:
                    return ".NET 2.0";
                case DotNetVersion.Net30:
                    return ".NET 3.0";
                case DotNetVersion.Net35:
                    return ".NET 3.5";
                case DotNetVersion.Net40:
                    return ".NET 4.0";
                case DotNetVersion.Net45:
                    return ".NET 4.5";
                case DotNetVersion.Net451:
                    return ".NET 4.5.1";
                case DotNetVersion.Net452:
                    return ".NET 4.5.2";
            }
            return null;
        }

        private static bool IsCorrect(DotNetVersion version)
        {
            // Relies on the enum's numeric order: any value whose underlying number lies between
            // Net20 and Net452 passes, even one without a named member.
            return version >= DotNetVersion.Net20 && version <= DotNetVersion.Net452;
        }

        /// <summary>
        /// Looks up the framework setup keys in the registry
        /// </summary>
        /// <param name="version">.NET version</param>
        /// <returns>True if the registry reports the version as installed</returns>
        private static bool CheckRegistry(DotNetVersion version)
        {
            // valueName defaults to Install and minValue to 1, so a release that sets neither just
            // needs an Install value of at least 1.
            string subKey;
            string valueName = "Install";
            int minValue = 1;
            switch (version)
            {
                case DotNetVersion.Net20:
                    subKey = "v2.0.50727";
                    break;
                case DotNetVersion.Net30:
                    subKey = @"v3.0\Setup";
                    valueName = "InstallSuccess";
                    break;
                case DotNetVersion.Net35:
                    subKey = "v3.5";
                    break;
                case DotNetVersion.Net40:
                    subKey = @"v4\Full";
                    break;
                // The three 4.5 entries read the same key and differ only by threshold, so a
                // higher Release number also satisfies each lower one, e.g. 379893 passes for 4.5,
                // 4.5.1 and 4.5.2.
                case DotNetVersion.Net45:
                    subKey = @"v4\Full";
                    valueName = "Release";
                    minValue = 378389;
                    break;
                case DotNetVersion.Net451:
                    subKey = @"v4\Full";
                    valueName = "Release";
                    minValue = 378675;
                    break;
                case DotNetVersion.Net452:
                    subKey = @"v4\Full";
                    valueName = "Release";
                    minValue = 379893;
                    break;
                default:
                    return false;
            }

            try
            {
                // A missing key yields null and false; errors thrown while opening or reading are
                // caught below and also give false.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\" + subKey))
                {
                    if (key == null)
                    {
                        return false;
                    }
                    object value = key.GetValue(valueName);
                    // A value not stored as int, or missing (null), fails the type test and
                    // returns false.
                    return value is int && (int) value >= minValue;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Maps an integer to the enum, falling back to Net20 outside the Net20..Net452 range, e.g.
        /// a number below Net20 becomes Net20.
        /// </summary>
        private static DotNetVersion Validate(int versionId)
        {
            return (versionId >= (int) DotNetVersion.Net20 && versionId <= (int) DotNetVersion.Net452)
                ? (DotNetVersion) versionId
                : DotNetVersion.Net20;
        }

        /// <summary>
        /// Get approximate version size
        /// </summary>
        /// <param name="version">.net version id</param>
        /// <returns>approximate version size</returns>
        [Obsolete]
        public static int GetVersionEstimatedSize(DotNetVersion version)
        {
            // Returns the enum's underlying number itself, so the result is whatever integer each
            // member is declared with.
            return (int) version;
        }
    }
}
