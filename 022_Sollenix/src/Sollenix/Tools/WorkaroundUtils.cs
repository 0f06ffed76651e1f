/*
 * Unpacks the drivers archive into a folder and deletes that folder again; DriverInstaller calls
 * these before and after its install and uninstall work.
 */
using System.IO;
using Sollenix.Commons.Files;
using Sollenix.Commons.Utils;

namespace Sollenix.Tools
{
    public static class WorkaroundUtils
    {
        public static void DecompressDriversZip(string driversZipPath, string driversDirPath)
        {
            Logger.Info("Unzipping drivers archive {0}", driversZipPath);

            // An existing folder is reused unchanged rather than refreshed from the archive,
            // though the completion message is still logged.
            if (!Directory.Exists(driversDirPath))
            {
                ZipUtils.UnZip(driversZipPath, driversDirPath, null);
            }

            Logger.Info("Unzipping drivers archive {0} completed.", driversZipPath);
        }

        public static void DeleteDriversDir(string driversDirPath)
        {
            if (Directory.Exists(driversDirPath))
            {
                FileUtils.DeleteQuetly(driversDirPath);

                Logger.Info("Drivers directory deleted.");
            }
        }
    }
}
