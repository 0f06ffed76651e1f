#define PUBLIC_COMMONS

using Sollenix.Commons.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Common;
using SolleNix.Utils.Windows;
using ProcessUtils = SolleNix.Utils.Windows.ProcessUtils;
using RegistryUtils = SolleNix.Utils.Windows.RegistryUtils;
using SolleNix.Utils.Workaround;
using System.IO;

namespace Sollenix.Commons
{
    /// <summary>
    /// Helper class for SolleNix VPN
    /// </summary>
    public static class VpnUtils
    {
        private const string InstallDir = "InstallDir";
        private const string SolleNixVpnSvcServiceName = "SolleNixVpnSvc";

#if PUBLIC_COMMONS
        private const string SolleNixVpn = "SolleNixVpn";
#endif

        /// <summary>
        /// Returns the path to SolleNix VPN installation directory
        /// </summary>
        /// <returns></returns>
        public static string GetVpnInstallPath() => GetVpnInstallPath(RegistryConstants.SOLLENIX_VPN_KEY) ?? GetVpnInstallPath(RegistryConstants.OLD_SOLLENIX_VPN_KEY);

        private static string GetVpnInstallPath(string keyPath)
        {
            if (!RegistryUtils.IsRegistryKeyExists(keyPath))
            {
                Logger.Verbose("GetVpnInstallPath can't find SolleNix VPN registry key: {0}.", keyPath);
                return null;
            }

            return RegistryUtils.GetValue<string>(keyPath, InstallDir, string.Empty);
        }

#if PUBLIC_COMMONS
        /// <summary>
        /// Check is sollenix vpn process running
        /// </summary>
        /// <returns></returns>
        private static bool IsSolleNixVpnProcessRunning()
        {
            return ProcessUtils.IsProcessRunning(SolleNixVpn, true);
        }

        /// <summary>
        /// Check is sollenix vpn service running
        /// </summary>
        /// <returns></returns>
        private static bool IsSolleNixVpnDriverServiceRunning()
        {
            return ProcessUtils.IsProcessRunning(SolleNixVpnSvcServiceName, true);
        }
#endif

        /// <summary>
        /// Runs SolleNix VPN via Task Scheduler if it is possible
        /// </summary>
        public static void RunVpn()
        {
            string vpnInstallPath = GetVpnInstallPath();

            if (string.IsNullOrEmpty(vpnInstallPath) || !Directory.Exists(vpnInstallPath))
            {
                Logger.Info("Can't run SolleNix VPN: VPN is not installed.");
                return;
            }

            string agVpn = Path.Combine(vpnInstallPath, "SolleNixVpn.exe");
            if (!File.Exists(agVpn))
            {
                Logger.Info("Can't run SolleNix VPN: vpn executable isn't exists.");
                return;
            }

            // We have to launch SolleNix VPN asynchronously to
            // avoid blocking of the caller and as result 
            // avoiding Sciter message loop crash on slow devices
            RunVpnImpl(agVpn);
        }

        [TempWorkaround("Launch SolleNix VPN via task scheduler instead of WindowsTools.ExecuteCommand to avoid Sciter message loop crash on slow devices. See https://tracker.example/browse/AG-55415")]
        private static void RunVpnImpl(string agVpn)
        {
            FastThreadPool.SubmitTask(() => ProcessRunner.StartProcessFromTaskScheduler(new RunCallSettings
            {
                PathToExecutable = agVpn,
                ProgramDataDirectory = Locations.ProgramDataDirectory
            }));
        }
    }
}
