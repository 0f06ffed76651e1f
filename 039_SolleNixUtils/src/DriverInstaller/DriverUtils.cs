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
