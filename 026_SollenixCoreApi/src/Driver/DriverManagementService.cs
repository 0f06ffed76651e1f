#region

using System;
using System.Collections.Generic;
using System.Linq;
using static Sollenix.Core.AGApi.AGNFApi;
using Sollenix.Core.Api.Driver;
using Sollenix.Core.Driver;
using Sollenix.CoreApi.Driver.Configuration;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Product;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Windows;

#endregion

namespace Sollenix.CoreApi.Driver
{
    /// <summary>
    /// Keeps a bit flag set of the conflicting network drivers found in the registry, and raises
    /// DriverInstalled only for flags that were not set at the previous check.
    /// </summary>
    public class DriverManagementService : IDriverManagementService, IDisposable
    {
        private readonly Sollenix.Core.Driver.IDriverApi nativeDriverApi;
        private readonly IExtendedDriverInstaller driverInstaller;
        private readonly Dictionary<InstalledDriver, Func<bool>> avFuncDict;
        private event EventHandler<InstalledDriver> driverInstalled;
        private const string TorBrowserDescription = "tor browser";
        private readonly static List<string> torBrowserExecutables = new List<string> { "tor.exe", "obfs4proxy.exe", "firefox.exe" };
        private readonly object driverInstalledSyncObj = new object();
        private RegistryMonitor registryMonitor;
        private InstalledDriver installedDriverValue;

        public DriverManagementService(Sollenix.Core.Driver.IDriverApi nativeDriverApi, IExtendedDriverInstaller driverInstaller)
        {
            this.nativeDriverApi = nativeDriverApi;
            this.driverInstaller = driverInstaller;
            // Each entry adds one flag to InstalledDriver. The whole table is checked again on
            // every registry change, so every check runs each time.
            avFuncDict = new Dictionary<InstalledDriver, Func<bool>>
            {
                {InstalledDriver.Avast, IsAvastDriverRegistered},
                {InstalledDriver.DrWeb, IsDrWebDriverRegistered},
                {InstalledDriver.SolleNixVpnWfp, IsSolleNixVpnWfpDriverRegistered},
                {InstalledDriver.BitDefender, IsBitDefenderDriverRegistered},
                {InstalledDriver.Warp, IsWarpDriverRegistered},
                {InstalledDriver.Kaspersky, IsKasperskyDriverInstalled}
            };

            // Registry monitoring is paused while the product's own driver is installed or
            // uninstalled, and restarted after install but not after uninstall.
            this.driverInstaller.BeforeInstall += DriverInstallerOnBeforeInstall;
            this.driverInstaller.AfterInstall += DriverInstallerOnAfterInstall;
            this.driverInstaller.BeforeUninstall += DriverInstallerOnBeforeUninstall;
            this.driverInstaller.AfterUninstall += DriverInstallerOnAfterUninstall;
        }

        private void DriverInstallerOnAfterUninstall(object sender, EventArgs e)
        {
            Logger.Info("Post restart on driver uninstall");
        }

        private void DriverInstallerOnBeforeUninstall(object sender, EventArgs e)
        {
            Logger.Info("Pre restart on driver uninstall");
            StopDriverInstalledMonitor();
        }

        private void DriverInstallerOnAfterInstall(object sender, EventArgs e)
        {
            StartDriverInstalledMonitor();
        }

        private void DriverInstallerOnBeforeInstall(object sender, EventArgs e)
        {
            StopDriverInstalledMonitor();
        }

        public void Stop()
        {
            nativeDriverApi.Stop();
        }

        public NF_STATUS Init(DriverType driverType)
        {
            return nativeDriverApi.Init(driverType);
        }

        public uint SetTcpTimeout(uint timeout)
        {
            return nativeDriverApi.SetTcpTimeout(timeout);
        }

        public void InitNfHandlerOptions(INfHandlerConfiguration driverConfiguration)
        {
            nativeDriverApi.InitNfHandlerOptions(driverConfiguration);
        }

        private bool IsAvastDriverRegistered()
        {
            return RegistryUtils.IsDriverRegistered(KnownServiceNames.Avast.AvastSpDriversDriver);
        }

        private bool IsBitDefenderDriverRegistered()
        {
            var names = new[]
            {
                KnownServiceNames.BitDefender.ProductName,
                KnownServiceNames.BitDefender.AvcCore,
                KnownServiceNames.BitDefender.ClbBitdefHelper,
                KnownServiceNames.BitDefender.ClbC0Helper,
                KnownServiceNames.BitDefender.ClbEupHelper,
                KnownServiceNames.BitDefender.ClbIsrvcBd,
                KnownServiceNames.BitDefender.ClbIsrvcC0,
                KnownServiceNames.BitDefender.ClbThSc,
                KnownServiceNames.BitDefender.ClbThScBd,
            };

            var any = names.Any(RegistryUtils.IsDriverRegistered);
            Logger.Verbose($"BitDefender driver is registered: {any}");
            return any;
        }

        private bool IsWarpDriverRegistered()
        {
            var any = new[] { KnownServiceNames.Warp.WarpDriver }.Any(RegistryUtils.IsDriverRegistered);
            Logger.Verbose($"Warp driver is registered: {any}");
            return any;
        }

        private bool IsKasperskyDriverInstalled()
        {
            var any = new[] { KnownServiceNames.Kaspersky.WfpDriverName }.Any(RegistryUtils.IsDriverRegistered);
            Logger.Verbose($"Kaspersky driver is registered: {any}");
            return any;
        }


        private bool IsDrWebDriverRegistered()
        {
            var any =
                new[]
                {
                    KnownServiceNames.DrWeb.Office,
                    KnownServiceNames.DrWeb.SpOffice,
                    KnownServiceNames.DrWeb.SpWeb,
                    KnownServiceNames.DrWeb.SpWebService,
                    KnownServiceNames.DrWeb.Web,
                }.Any(RegistryUtils.IsDriverRegistered);

            Logger.Verbose($"DrWeb driver is registered: {any}");
            return any;
        }

        private bool IsSolleNixVpnWfpDriverRegistered()
        {
            // The product's own VPN WFP driver is treated as a conflict in the same way as
            // third-party drivers.
            var any = new[] { driverInstaller.GetDriverName(DriverType.VPN, ProductType.Standalone) }.Any(RegistryUtils.IsDriverRegistered);
            Logger.Verbose($"SolleNixVpnWfp driver is registered: {any}");
            return any;
        }

        public event EventHandler<InstalledDriver> DriverInstalled
        {
            add => driverInstalled += value;
            remove => driverInstalled -= value;
        }

        public InstalledDriver InstalledDriver
        {
            get
            {
                // Shares its lock with the monitor and handler, so a reader never sees the flags
                // halfway through an update.
                lock (driverInstalledSyncObj)
                    return installedDriverValue;
            }
            private set
            {
                lock (driverInstalledSyncObj)
                    installedDriverValue = value;
            }
        }

        public bool IsTorBrowser(FilteredApplication coreFilteredApplication)
        {
            if (coreFilteredApplication == null)
            {
                Logger.Warn("Cannot define, filtered application is null");
                return false;
            }

            // Matches in three steps: description text, then path text, then the exact executable
            // names.
            if (coreFilteredApplication.FileDescription.ContainsIgnoreCase(TorBrowserDescription))
                return true;

            if (IsTorBrowser(coreFilteredApplication.AbsolutePath))
                return true;

            if (coreFilteredApplication.ExecutableNames == null)
                return false;

            foreach (var fileName in coreFilteredApplication.ExecutableNames)
            {
                // The list includes firefox.exe, so any application that lists that executable
                // counts as Tor Browser.
                if (torBrowserExecutables.ContainsString(fileName, false))
                    return true;
            }

            return false;
        }

        public bool IsTorBrowser(string appPath)
        {
            // Matches only when the path contains "tor browser" (case ignored), for example
            // "...\Tor Browser\Browser\firefox.exe".
            if (appPath.ContainsIgnoreCase(TorBrowserDescription))
                return true;

            return false;
        }

        public void StartDriverInstalledMonitor()
        {
            lock (driverInstalledSyncObj)
            {
                Logger.Info("Start");

                // Runs a check straight away so the flags reflect the current state before any
                // change notification arrives. Drivers found in this first scan are reported as
                // new.
                RegistryHandler(null, EventArgs.Empty);

                // Only changes in subkeys are watched, so a driver service being added or removed
                // triggers a check but a changed value does not.
                registryMonitor = new RegistryMonitor(KnownServiceNames.RegistryName)
                {
                    RegChangeNotifyFilter = RegChangeNotifyFilter.Key
                };

                registryMonitor.RegChanged += RegistryHandler;
                registryMonitor.Start();
            }
        }

        public void StopDriverInstalledMonitor()
        {
            lock (driverInstalledSyncObj)
            {
                Logger.Info("Stop");

                // Stopping is allowed when nothing was started, and calling it twice is harmless.
                if (registryMonitor == null)
                {
                    Logger.Verbose("Registry monitor is null, nothing to stop");
                    return;
                }

                registryMonitor.RegChanged -= RegistryHandler;
                registryMonitor.Stop();
                registryMonitor.Dispose();
                registryMonitor = null;
            }
        }

        private void RegistryHandler(object sender, EventArgs e)
        {
            lock (driverInstalledSyncObj)
            {
                Logger.Verbose("Registry handle");

                // Takes a snapshot of the previous flags before overwriting them, because new
                // drivers are found by comparing against it.
                var currentInstalledDriver = InstalledDriver;
                var installedDriver = InstalledDriver.None;

                foreach (var func in avFuncDict)
                    if (func.Value.Invoke())
                        installedDriver |= func.Key;
                InstalledDriver = installedDriver;
                // Keeps only the newly set flags. For example, previous Avast|DrWeb and current
                // DrWeb|Warp give Warp. Removals are stored in the flags but never reported.
                var res = installedDriver & ~currentInstalledDriver;

                if (res == InstalledDriver.None)
                {
                    Logger.Verbose("No driver is installed, nothing to notify");
                    return;
                }

                // Subscribers are called while the lock is held, so a handler that starts or stops
                // the monitor from another thread would deadlock.
                driverInstalled?.Invoke(this, res);
            }
        }

        public void Dispose()
        {
            driverInstaller.BeforeInstall -= DriverInstallerOnBeforeInstall;
            driverInstaller.AfterInstall -= DriverInstallerOnAfterInstall;
            driverInstaller.BeforeUninstall -= DriverInstallerOnBeforeUninstall;
            driverInstaller.AfterUninstall -= DriverInstallerOnAfterUninstall;
            // The monitor is disposed without being stopped or unsubscribed, and the field is left
            // set.
            registryMonitor?.Dispose();
        }
    }
}
