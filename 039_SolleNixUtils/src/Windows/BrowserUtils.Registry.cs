namespace SolleNix.Utils.Windows
{
    using System;
    using System.IO;
    using Microsoft.Win32;

    /// <summary>
    /// The registry lookups behind GetSystemDefaultBrowser.
    /// </summary>
    public abstract partial class BrowserUtils
    {
        /// <summary>
        /// The registry key of the user's choice of browser for http links (its ProgId value), as GetSystemDefaultBrowser reads it.
        /// </summary>
        public static string GetDefaultHttpBrowserRegistryPath()
        {
            return @"HKEY_CURRENT_USER\Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice";
        }

        private const string MUI_CACHE_KEY = @"Software\Classes\Local Settings\Software\Microsoft\Windows\Shell\MuiCache";

        /// <summary>
        /// The Chromium-based Edge when its program is installed, otherwise the legacy one.
        /// </summary>
        private static string GetMicrosoftEdgeName()
        {
            foreach (var folder in new[] { Environment.SpecialFolder.ProgramFilesX86, Environment.SpecialFolder.ProgramFiles })
            {
                if (File.Exists(Path.Combine(Environment.GetFolderPath(folder), @"Microsoft\Edge\Application\msedge.exe")))
                {
                    return MICROSOFT_EDGE;
                }
            }

            return MICROSOFT_EDGE_LEGACY;
        }

        /// <summary>
        /// The program path of the default-browser key: the ProgId's open command (UserChoice
        /// key) or the key's own command, without its arguments.
        /// </summary>
        private static object GetProgId(RegistryKey reg)
        {
            var progId = reg.GetValue("ProgId") as string;
            string command = progId == null ? reg.GetValue(string.Empty) as string : ReadOpenCommand(progId);
            return ExtractProgramPath(command ?? string.Empty);
        }

        /// <summary>
        /// The display name Windows caches for the ProgId's program, or null.
        /// </summary>
        private static object GetMUICachedValue(RegistryKey reg, object progId)
        {
            string programPath = (string)GetProgId(reg);
            if (string.IsNullOrEmpty(programPath))
            {
                return null;
            }

            using (var cache = Registry.CurrentUser.OpenSubKey(MUI_CACHE_KEY))
            {
                return cache?.GetValue(programPath.Trim('"') + ".FriendlyAppName");
            }
        }

        private static string ReadOpenCommand(string progId)
        {
            using (var key = Registry.ClassesRoot.OpenSubKey(progId + @"\shell\open\command"))
            {
                return key?.GetValue(string.Empty) as string;
            }
        }

        private static string ExtractProgramPath(string command)
        {
            command = command.Trim();
            if (command.StartsWith("\""))
            {
                int end = command.IndexOf('"', 1);
                return end > 0 ? command.Substring(0, end + 1) : command;
            }

            int exe = command.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
            return exe > 0 ? command.Substring(0, exe + 4) : command;
        }
    }

    /// <summary>
    /// Opens registry keys for reading, in the 64-bit view where there is one.
    /// </summary>
    public static class Win32RegistryService
    {
        /// <summary>
        /// The key, or null when it does not exist or can't be read. A path under CurrentUser
        /// that starts with a user's SID is that user's hive, so it is looked up under Users.
        /// </summary>
        public static RegistryKey OpenReadonlySubKey(RegistryHive hive, string path)
        {
            try
            {
                var view = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Default;
                using (var root = RegistryKey.OpenBaseKey(hive, view))
                {
                    var key = root.OpenSubKey(path, false);
                    if (key != null || hive != RegistryHive.CurrentUser)
                    {
                        return key;
                    }
                }

                using (var users = RegistryKey.OpenBaseKey(RegistryHive.Users, view))
                {
                    return users.OpenSubKey(path, false);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
