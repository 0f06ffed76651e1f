namespace Sollenix.Service.Upgrade
{
    using System.IO;

    using SolleNix.Utils.Base.Logging;

    /// <summary>
    /// Moves the settings backups that lay directly in the backup folder into its Service and UI subfolders
    /// (UpgradeActions' step "Move backups into the Service and UI subdirectories"); not in the first commit, written
    /// from that caller. The service's backups carry Locations' backup name ("sollenix_settings_..."), the rest are
    /// the UI's. A file already in its subfolder is left where it was.
    /// </summary>
    internal static class FilesMoverUtils
    {
        private const string ServiceBackupPrefix = "sollenix_settings_";

        public static void MoveFilesToSubdirectories(string backupDirectory, string serviceDirectory, string uiDirectory)
        {
            if (!Directory.Exists(backupDirectory))
            {
                return;
            }

            foreach (var file in Directory.GetFiles(backupDirectory))
            {
                var name = Path.GetFileName(file);
                var target = Path.Combine(name.StartsWith(ServiceBackupPrefix) ? serviceDirectory : uiDirectory, name);
                if (File.Exists(target))
                {
                    continue;
                }

                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Move(file, target);
                Logger.Info("Backup {0} moved to {1}", file, target);
            }
        }
    }
}
