/*
 * Reports whether a given .NET Framework version is installed by reading values under
 * HKEY_LOCAL_MACHINE. IsDotNetInstalled splits requests by enum position. Versions up to 4.0 Full
 * Profile check a per-version install flag that must equal 1. Version 4.5 and later read the
 * shared v4\Full Release number, map it back to one DotNetVersion and compare for an exact match.
 * GetRegistryPath holds each key path with the value name as its last segment, and both checks
 * split it there; any exception on the way ends as false, and the class keeps no state.
 */
using System;

using Microsoft.Win32;

namespace SolleNix.Utils.Base.Clr
{
    public static class DotNetVersionChecker
    {
        /// <summary>
        /// Release numbers matched exactly by GetDotNetVersionFromReleaseNumber; builds of one
        /// version for different operating systems have distinct numbers, so each maps to its own
        /// enum member.
        /// </summary>
        private const int DOT_NET45_RELEASE_NUMBER = 378389;              // .NET Framework 4.5
        private const int DOT_NET451_WINDOWS81_RELEASE_NUMBER = 378675;   // .NET Framework 4.5.1 installed with Windows 8.1
        private const int DOT_NET451_WINDOWS8_RELEASE_NUMBER = 378758;    // .NET Framework 4.5.1 installed with Windows 8 and other operating systems
        private const int DOT_NET452_RELEASE_NUMBER = 379893;             // .NET Framework 4.5.2
        private const int DOT_NET46_PREVIEW_RELEASE_NUMBER = 381029;      // .NET Framework 4.6 Preview
        private const int DOT_NET46_WINDOWS10_RELEASE_NUMBER = 393295;    // .NET Framework 4.6 installed with Windows 10
        private const int DOT_NET46_RELEASE_NUMBER = 393297;              // .NET Framework 4.6 installed with other OS versions
        private const int DOT_NET461_WINDOWS10_RELEASE_NUMBER = 394254;   // .NET Framework 4.6.1 installed with Windows 10
        private const int DOT_NET461_RELEASE_NUMBER = 394271;             // .NET Framework 4.6.1 installed with other OS versions
        private const int DOT_NET462_WINDOWS10_RELEASE_NUMBER = 394802;   // .NET Framework 4.6.2 installed with Windows 10
        private const int DOT_NET462_RELEASE_NUMBER = 394806;             // .NET Framework 4.6.2 installed with other OS versions
        private const int DOT_NET47_WINDOWS10_RELEASE_NUMBER = 460798;    // .NET Framework 4.7 installed with Windows 10
        private const int DOT_NET47_RELEASE_NUMBER = 460805;              // .NET Framework 4.7 installed with other OS versions
        private const int DOT_NET471_WINDOWS10_RELEASE_NUMBER = 461308;   // .NET Framework 4.7.1 installed with Windows 10
        private const int DOT_NET471_RELEASE_NUMBER = 461310;             // .NET Framework 4.7.1 installed with other OS versions

        /// <summary>
        /// Returns true only when the registry confirms the requested version; Unknown, unmapped
        /// values and every read failure give false instead of throwing.
        /// </summary>
        public static bool IsDotNetInstalled(DotNetVersion version)
        {
            try
            {
                // Relies on enum order: Unknown through Version40FullProfile (values 0 to 5) use
                // install flags and anything after uses the Release number, so a new member must
                // be placed on the correct side of Version40FullProfile.
                if ((int)version <= (int)DotNetVersion.Version40FullProfile)
                {
                    return IsDotNetVersionInstalled(version);
                }
                else
                {
                    return IsDotNetSubVersionInstalled(version);
                }
            }
            catch
            {
                // Turns errors such as a missing registry value, which makes the int casts in the
                // helpers throw, or a failed key open into "not installed".
                return false;
            }
        }

        /// <summary>
        /// Display name for a version; Unknown and any integer cast to DotNetVersion outside the
        /// listed members give "Unknown".
        /// </summary>
        public static string GetVersionFullName(DotNetVersion version)
        {
            switch (version)
            {
                case DotNetVersion.Version20: return "2.0";
                case DotNetVersion.Version30: return "3.0";
                case DotNetVersion.Version35: return "3.5";
                case DotNetVersion.Version40ClientProfile: return "4.0 Client Profile";
                case DotNetVersion.Version40FullProfile: return "4.0 Full Profile";
                case DotNetVersion.Version45: return "4.5";
                case DotNetVersion.Version451Windows8: return "4.5.1 Windows 8";
                case DotNetVersion.Version451Windows81: return "4.5.1 Windows 8.1";
                case DotNetVersion.Version452: return "4.5.2";
                case DotNetVersion.Version46Preview: return "4.6 Preview";
                case DotNetVersion.Version46Windows10: return "4.6 Windows 10";
                case DotNetVersion.Version46: return "4.6";
                case DotNetVersion.Version461Windows10: return "4.6.1 Windows 10";
                case DotNetVersion.Version461: return "4.6.1";
                case DotNetVersion.Version462Windows10: return "4.6.2 Windows 10";
                case DotNetVersion.Version462: return "4.6.2";
                case DotNetVersion.Version47Windows10: return "4.7 Windows 10";
                case DotNetVersion.Version47: return "4.7";
                case DotNetVersion.Version471Windows10: return "4.7.1 Windows 10";
                case DotNetVersion.Version471: return "4.7.1";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Each string is a key path under HKLM followed by the value name as its last segment,
        /// which the callers split off at the final backslash; every 4.5+ member shares the same
        /// Release value, and Unknown gets null.
        /// </summary>
        private static string GetRegistryPath(DotNetVersion version)
        {
            switch (version)
            {
                case DotNetVersion.Version20: return @"Software\Microsoft\NET Framework Setup\NDP\v2.0.50727\Install";
                case DotNetVersion.Version30: return @"Software\Microsoft\NET Framework Setup\NDP\v3.0\Setup\InstallSuccess";
                case DotNetVersion.Version35: return @"Software\Microsoft\NET Framework Setup\NDP\v3.5\Install";
                case DotNetVersion.Version40ClientProfile: return @"Software\Microsoft\NET Framework Setup\NDP\v4\Client\Install";
                case DotNetVersion.Version40FullProfile: return @"Software\Microsoft\NET Framework Setup\NDP\v4\Full\Install";
                case DotNetVersion.Version45:
                case DotNetVersion.Version451Windows8:
                case DotNetVersion.Version451Windows81:
                case DotNetVersion.Version452:
                case DotNetVersion.Version46Preview:
                case DotNetVersion.Version46Windows10:
                case DotNetVersion.Version46:
                case DotNetVersion.Version461Windows10:
                case DotNetVersion.Version461:
                case DotNetVersion.Version462Windows10:
                case DotNetVersion.Version462:
                case DotNetVersion.Version47Windows10:
                case DotNetVersion.Version47:
                case DotNetVersion.Version471Windows10:
                case DotNetVersion.Version471:
                    return @"Software\Microsoft\NET Framework Setup\NDP\v4\Full\Release";
                default: return null;
            }
        }

        /// <summary>
        /// Used for 2.0 through 4.0: opens the key and counts the version as installed only when
        /// its flag value is exactly 1.
        /// </summary>
        private static bool IsDotNetVersionInstalled(DotNetVersion version)
        {
            string path = GetRegistryPath(version);
            if (path == null)
            {
                return false;
            }

            // Example: ...\NDP\v4\Full\Install splits into the key ...\NDP\v4\Full and the value
            // name Install.
            int lastPartIndex = path.LastIndexOf(@"\", StringComparison.Ordinal);
            if (lastPartIndex == -1)
            {
                return false;
            }

            string regPath = path.Substring(0, lastPartIndex);
            string valueName = path.Substring(lastPartIndex + 1);

            // OpenSubKey returns null when the key is absent, which is reported as not installed.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(regPath);
            if (key == null)
            {
                return false;
            }

            // The unboxing expects a DWORD; a missing value yields null and the cast throws, which
            // reaches the catch in IsDotNetInstalled.
            int setupSuccess = (int)key.GetValue(valueName);
            return setupSuccess == 1;
        }

        /// <summary>
        /// Used for 4.5 and later: reads the single installed Release number, so only the version
        /// it maps to returns true; asking for 4.5 on a machine whose Release maps to 4.7 returns
        /// false.
        /// </summary>
        private static bool IsDotNetSubVersionInstalled(DotNetVersion version)
        {
            string path = GetRegistryPath(version);
            if (path == null)
            {
                return false;
            }

            int lastPartIndex = path.LastIndexOf(@"\", StringComparison.Ordinal);
            if (lastPartIndex == -1)
            {
                return false;
            }

            string regPath = path.Substring(0, lastPartIndex);
            string valueName = path.Substring(lastPartIndex + 1);

            RegistryKey key = Registry.LocalMachine.OpenSubKey(regPath);
            if (key == null)
            {
                return false;
            }

            int release = (int)key.GetValue(valueName);
            try
            {
                // A Release number not in the table maps to Unknown, which never equals a
                // requested 4.5+ member.
                DotNetVersion netVersion = GetDotNetVersionFromReleaseNumber(release);
                return version == netVersion;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Exact lookup; an unlisted or newer release number falls to Unknown, not to the nearest
        /// lower version.
        /// </summary>
        private static DotNetVersion GetDotNetVersionFromReleaseNumber(int release)
        {
            switch (release)
            {
                case DOT_NET45_RELEASE_NUMBER: return DotNetVersion.Version45;
                case DOT_NET451_WINDOWS8_RELEASE_NUMBER: return DotNetVersion.Version451Windows8;
                case DOT_NET451_WINDOWS81_RELEASE_NUMBER: return DotNetVersion.Version451Windows81;
                case DOT_NET452_RELEASE_NUMBER: return DotNetVersion.Version452;
                case DOT_NET46_PREVIEW_RELEASE_NUMBER: return DotNetVersion.Version46Preview;
                case DOT_NET46_WINDOWS10_RELEASE_NUMBER: return DotNetVersion.Version46Windows10;
                case DOT_NET46_RELEASE_NUMBER: return DotNetVersion.Version46;
                case DOT_NET461_WINDOWS10_RELEASE_NUMBER: return DotNetVersion.Version461Windows10;
                case DOT_NET461_RELEASE_NUMBER: return DotNetVersion.Version461;
                case DOT_NET462_WINDOWS10_RELEASE_NUMBER: return DotNetVersion.Version462Windows10;
                case DOT_NET462_RELEASE_NUMBER: return DotNetVersion.Version462;
                case DOT_NET47_WINDOWS10_RELEASE_NUMBER: return DotNetVersion.Version47Windows10;
                case DOT_NET47_RELEASE_NUMBER: return DotNetVersion.Version47;
                case DOT_NET471_WINDOWS10_RELEASE_NUMBER: return DotNetVersion.Version471Windows10;
                case DOT_NET471_RELEASE_NUMBER: return DotNetVersion.Version471;
                default: return DotNetVersion.Unknown;
            }
        }

        /// <summary>
        /// Returns fixed figures only for the five versions up to 4.0 Full Profile and 0 for every
        /// other member.
        /// </summary>
        [Obsolete]
        public static int GetVersionEstimatedSize(DotNetVersion version)
        {
            switch (version)
            {
                case DotNetVersion.Version20: return 18;
                case DotNetVersion.Version30: return 54;
                case DotNetVersion.Version35: return 250;
                case DotNetVersion.Version40ClientProfile: return 41;
                case DotNetVersion.Version40FullProfile: return 48;
                default: return 0;
            }
        }
    }

    /// <summary>
    /// Member order matters: IsDotNetInstalled compares the integer value against
    /// Version40FullProfile to choose which registry check runs.
    /// </summary>
    public enum DotNetVersion
    {
        /// <summary>
        /// Value zero, so it is also the default of an uninitialised DotNetVersion.
        /// </summary>
        Unknown,
        Version20,
        Version30,
        Version35,
        Version40ClientProfile,
        Version40FullProfile,
        Version45,
        Version451Windows8,
        Version451Windows81,
        Version452,
        Version46Preview,
        Version46Windows10,
        Version46,
        Version461Windows10,
        Version461,
        Version462Windows10,
        Version462,
        Version47Windows10,
        Version47,
        Version471Windows10,
        Version471,
    }
}
