using System;
using System.IO;

namespace Sollenix.Service.Core
{
    /// <summary>
    /// Paths of installers, which are not added as unknown applications (written for the build:
    /// ProxyServerCallbackHandler calls it, no file declared it): the Windows Installer and the files of its cache folder.
    /// </summary>
    internal static class InstallerPathExclusions
    {
        private const string WINDOWS_INSTALLER_EXE = "msiexec.exe";

        private const string WINDOWS_INSTALLER_FOLDER = "Installer";

        public static bool IsInstallerPath(string appPath)
        {
            if (string.IsNullOrEmpty(appPath))
            {
                return false;
            }

            if (string.Equals(Path.GetFileName(appPath), WINDOWS_INSTALLER_EXE, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            var installerFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), WINDOWS_INSTALLER_FOLDER) + Path.DirectorySeparatorChar;
            return appPath.StartsWith(installerFolder, StringComparison.OrdinalIgnoreCase);
        }
    }
}
