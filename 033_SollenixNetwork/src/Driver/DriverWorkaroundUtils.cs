/*
 * Detects which of a fixed set of network drivers are registered on the machine, and recognizes
 * Tor Browser applications. StartDriverInstalledMonitor computes the InstalledDriver flags once.
 * It then watches the services registry key so that each change recomputes them through
 * OnRegChanged, which runs every probe in INSTALLED_DRIVERS_MAP. The flags are guarded by
 * REG_MON_SYNC_ROOT, so a reader waits until a running recomputation has finished.
 * StopDriverInstalledMonitor detaches the handler and releases the monitor.
 */
using System;
using System.Collections.Generic;
using SolleNix.Utils.Common;
using SolleNix.Utils.Collections;
using SolleNix.Utils.DriverInstaller;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Windows;

namespace Sollenix.Network.Driver
{
    public static class DriverWorkaroundUtils
    {

        /// <summary>
        /// Each flag is paired with its probe. OnRegChanged iterates only this map, so a new driver
        /// needs both an enum bit and an entry here.
        /// </summary>
        private static readonly Dictionary<InstalledDriver, Func<bool>> INSTALLED_DRIVERS_MAP =
            new Dictionary<InstalledDriver, Func<bool>>
                { { InstalledDriver.Avast, IsAvastInstalled },
                { InstalledDriver.DrWeb, IsDrWebInstalled },
                { InstalledDriver.SolleNixVpn, IsSolleNixVpnInstalled },
                { InstalledDriver.Sophos, IsSophosInstalled }
                };

        private const string TOR_BROWSER_DESCRIPTION = "tor browser";
        /// <summary>
        /// Matched against an application's executable names as the last of the Tor checks.
        /// </summary>
        private static readonly List<string> TOR_EXECUTABLES = new List<string> { "tbb-firefox.exe", "advor.exe", "tor.exe" };

        /// <summary>
        /// One lock serves both the property accessors and the whole recomputation in OnRegChanged.
        /// Monitor locks are reentrant, so the setter calls made inside that lock do not deadlock.
        /// </summary>
        private static readonly object REG_MON_SYNC_ROOT = new object();
        private static RegistryMonitor m_RegistryMonitor;

        private static InstalledDriver m_InstalledDriver;

        public static InstalledDriver InstalledDriver
        {
            get
            {
                lock (REG_MON_SYNC_ROOT)
                    return m_InstalledDriver;
            }
            private set
            {
                lock (REG_MON_SYNC_ROOT)
                    m_InstalledDriver = value;
            }
        }

        /// <summary>
        /// Checks in order: the file description, the absolute path, then each executable name. A
        /// null application or a null name list yields false.
        /// </summary>
        public static bool IsTorBrowser(Sollenix.Core.Api.Driver.FilteredApplication coreFilteredApplication)
        {
            if (coreFilteredApplication == null)
            {
                Logger.Warn("Input parameter filtered application is null");
                return false;
            }

            if (coreFilteredApplication.FileDescription.ContainsIgnoreCase(TOR_BROWSER_DESCRIPTION))
                return true;

            if(IsTorBrowser(coreFilteredApplication.AbsolutePath))
                return true;

            if (coreFilteredApplication.ExecutableNames == null)
                return false;

            foreach (var executableName in coreFilteredApplication.ExecutableNames)
            {
                if (TOR_EXECUTABLES.ContainsString(executableName, false))
                    return true;
            }

            return false;
        }

        public static bool IsTorBrowser(string appPath)
        {
            if (appPath.ContainsIgnoreCase(TOR_BROWSER_DESCRIPTION))
                return true;

            return false;
        }

        public static void StartDriverInstalledMonitor()
        {
            // Runs the probes once before watching, so InstalledDriver has a value even if no
            // registry change ever arrives.
            OnRegChanged(null, EventArgs.Empty);

            m_RegistryMonitor = new RegistryMonitor(@"HKLM\SYSTEM\ControlSet001\services\");
            m_RegistryMonitor.RegChangeNotifyFilter = RegChangeNotifyFilter.Key;
            m_RegistryMonitor.RegChanged += OnRegChanged;
            m_RegistryMonitor.Start();
        }

        public static void StopDriverInstalledMonitor()
        {
            if (m_RegistryMonitor == null)
                return;

            // Unsubscribed first, so the handler is no longer attached while the monitor stops and
            // is disposed.
            m_RegistryMonitor.RegChanged -= OnRegChanged;
            m_RegistryMonitor.Stop();
            m_RegistryMonitor.Dispose();
        }

        private static void OnRegChanged(object sender, EventArgs e)
        {
            lock (REG_MON_SYNC_ROOT)
            {
                Logger.Verbose("Some changes occurred in driver's registry");
                // Starts from None and ORs in each installed driver's bit. With Avast and Sophos
                // registered, the result is 0x01 | 0x02 | 0x10 = 0x13.
                InstalledDriver = InstalledDriver.None;

                foreach (var driver in INSTALLED_DRIVERS_MAP)
                {
                    var isInstalled = driver.Value();
                    if (!isInstalled)
                    {
                        InstalledDriver &= ~driver.Key;
                        continue;
                    }

                    InstalledDriver |= driver.Key;                    
                }
            }
        }

        #region Installed drivers check

        private static bool IsAvastInstalled() =>
            RegistryUtils.IsDriverRegistered("aswstm");

        /// <summary>
        /// Any one of these driver services marks Dr.Web as present, and the || chain stops at the
        /// first registered one.
        /// </summary>
        private static bool IsDrWebInstalled()
        {
            var registryValue =
                RegistryUtils.IsDriverRegistered("SpiderG3") ||
                RegistryUtils.IsDriverRegistered("DwProt") ||
                RegistryUtils.IsDriverRegistered("DwELAM") ||
                RegistryUtils.IsDriverRegistered("DwDevGuard") ||
                RegistryUtils.IsDriverRegistered("DrWebLwf");

            Logger.Verbose("Is Dr.Web installed: {0}", registryValue);

            return registryValue;
        }

        private static bool IsSophosInstalled() =>
            RegistryUtils.IsDriverRegistered("swi_callout");

        /// <summary>
        /// Either of the two SolleNix VPN driver names counts as installed.
        /// </summary>
        private static bool IsSolleNixVpnInstalled() =>
            RegistryUtils.IsDriverRegistered(DriverUtils.SOLLENIX_VPN_WFP_DRIVER_NAME) ||
            RegistryUtils.IsDriverRegistered(DriverUtils.SOLLENIX_VPN_TDI_DRIVER_NAME);

        #endregion

    }
}
