using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolleNix.Utils.Product;

namespace SolleNix.Utils.DriverInstaller
{
    /// <summary>
    /// Names of the network drivers and their files in the system drivers folder.
    /// </summary>
    public static class DriverUtils
    {
        public const string SOLLENIX_TDI_DRIVER_NAME = "adgnetworktdidrv";

        public const string SOLLENIX_WFP_DRIVER_NAME = "adgnetworkwfpdrv";

        public const string SOLLENIX_TDI_DRIVER_FILE_NAME = SOLLENIX_TDI_DRIVER_NAME + ".sys";

        public const string SOLLENIX_WFP_DRIVER_FILE_NAME = SOLLENIX_WFP_DRIVER_NAME + ".sys";

        /// <summary>
        /// The VPN product's driver services (033 DriverWorkaroundUtils looks them up); their names are not in the
        /// first commit, so each stands under its own name (no such service exists: the VPN reads as not installed).
        /// </summary>
        public const string SOLLENIX_VPN_WFP_DRIVER_NAME = "SOLLENIX_VPN_WFP_DRIVER_NAME";

        public const string SOLLENIX_VPN_TDI_DRIVER_NAME = "SOLLENIX_VPN_TDI_DRIVER_NAME";

        /// <summary>
        /// True when the product's installed driver of the type is a debug build (its file's version resource has
        /// the debug flag); false when the type's file name is not known or the driver is not installed.
        /// </summary>
        public static bool IsDebugDriver(ProductType productType, SolleNix.Utils.Base.DriverInstaller.DriverType driverType)
        {
            var fileName = driverType == SolleNix.Utils.Base.DriverInstaller.DriverType.Wfp ? SOLLENIX_WFP_DRIVER_FILE_NAME
                : driverType == SolleNix.Utils.Base.DriverInstaller.DriverType.Tdi ? SOLLENIX_TDI_DRIVER_FILE_NAME : null;
            var path = GetDriverFiles(productType).FirstOrDefault(file => Path.GetFileName(file) == fileName);
            return path != null && System.Diagnostics.FileVersionInfo.GetVersionInfo(path).IsDebug;
        }

        /// <summary>
        /// The driver files of the product that stand in %SystemRoot%\System32\drivers.
        /// </summary>
        public static List<string> GetDriverFiles(ProductType productType)
        {
            var driversDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "drivers");
            return new[] { SOLLENIX_TDI_DRIVER_FILE_NAME, SOLLENIX_WFP_DRIVER_FILE_NAME }
                .Select(fileName => Path.Combine(driversDirectory, fileName))
                .Where(File.Exists)
                .ToList();
        }
    }
}
