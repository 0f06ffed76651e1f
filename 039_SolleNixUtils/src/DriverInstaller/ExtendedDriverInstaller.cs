using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Product;
using SolleNix.Utils.DriverInstaller;
using SolleNix.Utils.Windows;

namespace SolleNix.Utils.Base.DriverInstaller
{
    /// <summary>
    /// A driver installer that names the product's drivers, tells when one must be installed again,
    /// and raises events around install and uninstall (the service's DriverManagementService pauses
    /// its registry monitor on them).
    /// </summary>
    public interface IExtendedDriverInstaller : IDriverInstaller
    {
        event EventHandler BeforeInstall;
        event EventHandler AfterInstall;
        event EventHandler BeforeUninstall;
        event EventHandler AfterUninstall;

        string GetDriverName(DriverType driverType);

        string GetDriverName(DriverType driverType, ProductType productType);

        void DeleteUnusedDriverFileIfNeeded();
    }

    /// <summary>
    /// Installs the product's drivers through the tools program beside the running one
    /// (Sollenix.Tools.exe /drv_install tdi|wfp, /drv_uninstall), which answers
    /// "command output is %...%".
    /// </summary>
    public class ExtendedDriverInstaller : IExtendedDriverInstaller
    {
        private const string TOOLS_EXECUTABLE_NAME = "Sollenix.Tools.exe";
        private static readonly Regex COMMAND_OUTPUT_REGEX = new Regex("command output is %(.*)%");

        // Driver names of the product's driver types; a type without a name has no driver here.
        // Wfp/Tdi are the core's own installer's types (032 DriverInstaller: wfp, tdi). Standard is the TDI driver and
        // WsSecure the WFP one: the core API (026 CoreApi.InitDriver) falls back from Standard to WsSecure where TDI
        // is not allowed, as the service's settings migration moves a non-TDI driver to WFP.
        private static readonly Dictionary<DriverType, string> DRIVER_NAMES = new Dictionary<DriverType, string>
        {
            { DriverType.Wfp, DriverUtils.SOLLENIX_WFP_DRIVER_NAME },
            { DriverType.Tdi, DriverUtils.SOLLENIX_TDI_DRIVER_NAME },
            { DriverType.Standard, DriverUtils.SOLLENIX_TDI_DRIVER_NAME },
            { DriverType.WsSecure, DriverUtils.SOLLENIX_WFP_DRIVER_NAME },
        };

        // The tools program's argument for each driver type it installs.
        private static readonly Dictionary<DriverType, string> TOOLS_DRIVER_ARGS = new Dictionary<DriverType, string>
        {
            { DriverType.Wfp, "wfp" },
            { DriverType.Tdi, "tdi" },
            { DriverType.Standard, "tdi" },
            { DriverType.WsSecure, "wfp" },
        };

        private readonly ProductType productType;
        private DriverType? installedDriverType;

        public ExtendedDriverInstaller(ProductType productType)
        {
            this.productType = productType;
        }

        public event EventHandler BeforeInstall;
        public event EventHandler AfterInstall;
        public event EventHandler BeforeUninstall;
        public event EventHandler AfterUninstall;

        /// <summary>
        /// Path of the tools program that installs the drivers.
        /// </summary>
        protected virtual string ToolsExecutablePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, TOOLS_EXECUTABLE_NAME); }
        }

        public string GetDriverName(DriverType driverType)
        {
            return GetDriverName(driverType, productType);
        }

        public string GetDriverName(DriverType driverType, ProductType driverProductType)
        {
            if (driverProductType != productType)
            {
                // Of another product's drivers only the standalone VPN's WFP driver is named (026 DriverManagementService
                // looks it up as a conflicting driver); a null name would be read as the services key itself.
                return driverProductType == ProductType.Standalone && driverType == DriverType.VPN
                    ? DriverUtils.SOLLENIX_VPN_WFP_DRIVER_NAME : null;
            }

            return DRIVER_NAMES.TryGetValue(driverType, out var name) ? name : null;
        }

        /// <summary>
        /// A driver must be installed again when it is not registered (or the type has no driver
        /// name here).
        /// </summary>
        public bool ShouldReinstall(DriverType driverType)
        {
            var driverName = GetDriverName(driverType);
            return string.IsNullOrEmpty(driverName) || !RegistryUtils.IsDriverRegistered(driverName);
        }

        /// <summary>
        /// Installs the driver and returns what the tools program reports (empty when it failed).
        /// </summary>
        public virtual string Install(DriverType driverType)
        {
            if (!TOOLS_DRIVER_ARGS.TryGetValue(driverType, out var driverArg))
            {
                throw new ArgumentException(string.Format("Driver type {0} can't be installed", driverType), "driverType");
            }

            BeforeInstall?.Invoke(this, EventArgs.Empty);
            try
            {
                var output = RunTools("/drv_install " + driverArg);
                installedDriverType = driverType;
                return output;
            }
            finally
            {
                AfterInstall?.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual void Uninstall()
        {
            BeforeUninstall?.Invoke(this, EventArgs.Empty);
            try
            {
                RunTools("/drv_uninstall");
                installedDriverType = null;
            }
            finally
            {
                AfterUninstall?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Deletes the files of the product's drivers that are neither installed by this installer
        /// nor registered.
        /// </summary>
        public void DeleteUnusedDriverFileIfNeeded()
        {
            var driversDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "drivers");
            // Several types share a driver: the installed type's driver file is kept under any of them.
            var installedDriverName = installedDriverType.HasValue ? DRIVER_NAMES[installedDriverType.Value] : null;
            foreach (var pair in DRIVER_NAMES)
            {
                if (pair.Value == installedDriverName || RegistryUtils.IsDriverRegistered(pair.Value))
                {
                    continue;
                }

                var file = Path.Combine(driversDirectory, pair.Value + ".sys");
                try
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                        Logger.Info("Unused driver file {0} was deleted", file);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Warn("Failed to delete unused driver file {0}: {1}", file, ex.Message);
                }
            }
        }

        public virtual void Dispose()
        {
        }

        private string RunTools(string arguments)
        {
            Logger.Info("Running '{0}' {1}", ToolsExecutablePath, arguments);
            var result = WindowsTools.ExecuteCommand(ToolsExecutablePath, arguments, true);
            var match = COMMAND_OUTPUT_REGEX.Match(result ?? string.Empty);
            return match.Success ? match.Groups[1].Value : string.Empty;
        }
    }
}
