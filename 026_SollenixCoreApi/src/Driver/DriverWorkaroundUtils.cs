/*
 * Keeps a flag set of which third-party or SolleNix VPN drivers are registered as Windows
 * services, and recognises Tor Browser among filtered applications. StartDriverInstalledMonitor
 * computes the flags once, then watches the services registry key and recomputes them on every
 * change. StopDriverInstalledMonitor detaches and disposes that watcher. The flags are read and
 * written under one lock, and the whole recalculation holds that lock.
 */
using System;
using System.Collections.Generic;
using SolleNix.Utils.Collections;
using SolleNix.Utils.Common;
using SolleNix.Utils.DriverInstaller;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Windows;

namespace Sollenix.CoreApi.Driver
{
    public static class DriverWorkaroundUtils
    {
        /// <summary>
        /// Maps each flag to a registry probe. OnRegChanged runs every probe and sets the flag when
        /// its probe returns true, or clears it when the probe returns false.
        /// </summary>
        private static readonly Dictionary<InstalledDriver, Func<bool>> INSTALLED_DRIVERS_MAP
            = new Dictionary<InstalledDriver, Func<bool>>
        {
            {InstalledDriver.Avast, IsAvastInstalled},
            {InstalledDriver.DrWeb, IsDrWebInstalled},
            {InstalledDriver.SolleNixVpn, IsSolleNixVpnInstalled}
        };

        /// <summary>
        /// A filtered application counts as Tor Browser if any of its executable names is in this
        /// list.
        /// </summary>
        private static readonly List<string> TOR_EXECUTABLES = new List<string> { "tbb-firefox.exe", "advor.exe", "tor.exe" };

        /// <summary>
        /// Guards m_InstalledDriver. Because OnRegChanged holds it for the whole reset-and-rebuild,
        /// the getter waits for a finished result instead of seeing the transient None.
        /// </summary>
        private static readonly object REG_MON_SYNC_ROOT = new object();

        private const string TOR_BROWSER_DESCRIPTION = "tor browser";

        private static RegistryMonitor m_RegistryMonitor;
        private static InstalledDriver m_InstalledDriver;

        public static InstalledDriver InstalledDriver
        {
            get
            {
                lock (REG_MON_SYNC_ROOT)
                {
                    return m_InstalledDriver;
                }
            }

            private set
            {
                lock (REG_MON_SYNC_ROOT)
                {
                    m_InstalledDriver = value;
                }
            }
        }

        /// <summary>
        /// Checks in order whether the file description contains "tor browser", then whether the
        /// absolute path does, then whether any executable name is in TOR_EXECUTABLES. The first
        /// match returns true; a null ExecutableNames list ends the search with false.
        /// </summary>
        public static bool IsTorBrowser(Core.Api.Driver.FilteredApplication coreFilteredApplication)
        {
            if (coreFilteredApplication == null)
            {
                Logger.Warn("Input parameter filtered application is null");
                return false;
            }

            if (StringUtils.ContainsIgnoreCase(coreFilteredApplication.FileDescription, TOR_BROWSER_DESCRIPTION))
            {
                return true;
            }

            if (IsTorBrowser(coreFilteredApplication.AbsolutePath))
            {
                return true;
            }

            if (coreFilteredApplication.ExecutableNames == null)
            {
                return false;
            }

            foreach (var executableName in coreFilteredApplication.ExecutableNames)
            {
                if (CollectionUtils.ContainsString(TOR_EXECUTABLES, executableName, false))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Case-insensitive substring test, so a path such as C:\Tor Browser\Browser\firefox.exe
        /// matches.
        /// </summary>
        public static bool IsTorBrowser(string appPath)
        {
            if (StringUtils.ContainsIgnoreCase(appPath, TOR_BROWSER_DESCRIPTION))
            {
                return true;
            }

            return false;
        }

        public static void StartDriverInstalledMonitor()
        {
            Logger.Info("Starting driver installed monitor");
            // Computes the flags immediately, so InstalledDriver is correct before any registry
            // change is reported.
            OnRegChanged(null, EventArgs.Empty);
            // The Name filter makes RegChanged fire when subkey names under the services key
            // change, such as a driver's service key being added or removed.
            m_RegistryMonitor = new RegistryMonitor("HKLM\\SYSTEM\\ControlSet001\\services\\")
            {
                RegChangeNotifyFilter = RegChangeNotifyFilter.Name
            };
            m_RegistryMonitor.RegChanged += OnRegChanged;
            m_RegistryMonitor.Start();
        }

        public static void StopDriverInstalledMonitor()
        {
            Logger.Info("Stopping driver installed monitor");
            // Returns early if the monitor was never started.
            if (m_RegistryMonitor == null)
            {
                Logger.Verbose("No need to stop driver installed monitor");
                return;
            }

            m_RegistryMonitor.RegChanged -= OnRegChanged;
            m_RegistryMonitor.Stop();
            m_RegistryMonitor.Dispose();
        }

        private static void OnRegChanged(object sender, EventArgs e)
        {
            lock (REG_MON_SYNC_ROOT)
            {
                Logger.Verbose("Some changes occurred in driver's registry");
                // Resets to None and then rebuilds from every probe. The flags therefore always
                // reflect the latest registry state, and the reentrant lock lets the property
                // setter run inside this lock.
                InstalledDriver = InstalledDriver.None;
                foreach (var pair in INSTALLED_DRIVERS_MAP)
                {
                    if (!pair.Value.Invoke())
                    {
                        InstalledDriver &= ~pair.Key;
                    }
                    else
                    {
                        InstalledDriver |= pair.Key;
                    }
                }
            }
        }

        private static bool IsAvastInstalled()
        {
            return RegistryUtils.IsDriverRegistered("aswstm");
        }

        private static bool IsDrWebInstalled()
        {
            // Any one of these five driver names being registered counts as installed. The OR
            // stops at the first match.
            var isDrWebInstalled = RegistryUtils.IsDriverRegistered("SpiderG3") || RegistryUtils.IsDriverRegistered("DwProt") || RegistryUtils.IsDriverRegistered("DwELAM")
                                   || RegistryUtils.IsDriverRegistered("DwDevGuard") || RegistryUtils.IsDriverRegistered("DrWebLwf");
            Logger.Verbose("Is Dr.Web installed: {0}", isDrWebInstalled);
            return isDrWebInstalled;
        }

        private static bool IsSolleNixVpnInstalled()
        {
            // Either the WFP or the TDI VPN driver being registered counts as installed.
            return RegistryUtils.IsDriverRegistered(DriverUtils.SOLLENIX_VPN_WFP_DRIVER_NAME) || RegistryUtils.IsDriverRegistered(DriverUtils.SOLLENIX_VPN_TDI_DRIVER_NAME);
        }
    }
}
