namespace SolleNix.Utils.Files
{
    using System.IO;
    using System.Security.AccessControl;
    using System.Security.Principal;

    /// <summary>
    /// Access rights of the program's own folders (Settings.Locations protects the temp and core directories when it creates them).
    /// </summary>
    public static class AccessControlUtils
    {
        /// <summary>
        /// Drops inherited rights: SYSTEM and administrators get full control, users may read and run.
        /// </summary>
        public static void ProtectDirectory(string path)
        {
            var security = new DirectorySecurity();
            security.SetAccessRuleProtection(true, false);
            AddRule(security, WellKnownSidType.LocalSystemSid, FileSystemRights.FullControl);
            AddRule(security, WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            AddRule(security, WellKnownSidType.BuiltinUsersSid, FileSystemRights.ReadAndExecute);
            Directory.SetAccessControl(path, security);
        }

        /// <summary>
        /// The same rights for one file (the service's databases): SYSTEM and administrators full control, users read
        /// unless <paramref name="withoutUsers"/> (the service's crash dumps hold process memory).
        /// </summary>
        public static void ProtectFile(string path, bool withoutUsers = false)
        {
            var security = new FileSecurity();
            security.SetAccessRuleProtection(true, false);
            AddFileRule(security, WellKnownSidType.LocalSystemSid, FileSystemRights.FullControl);
            AddFileRule(security, WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            if (!withoutUsers)
                AddFileRule(security, WellKnownSidType.BuiltinUsersSid, FileSystemRights.Read);
            File.SetAccessControl(path, security);
        }

        /// <summary>
        /// ProtectDirectory for the folder and each folder under it, and ProtectFile (with
        /// <paramref name="withoutUsers"/>) for every file they hold.
        /// </summary>
        public static void ProtectDirectoryWithContent(string path, bool withoutUsers)
        {
            ProtectDirectory(path);
            foreach (var directory in Directory.GetDirectories(path, "*", SearchOption.AllDirectories))
                ProtectDirectory(directory);
            foreach (var file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                ProtectFile(file, withoutUsers);
        }

        private static void AddFileRule(FileSecurity security, WellKnownSidType sid, FileSystemRights rights)
        {
            security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(sid, null), rights, AccessControlType.Allow));
        }

        private static void AddRule(DirectorySecurity security, WellKnownSidType sid, FileSystemRights rights)
        {
            security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(sid, null), rights,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
        }
    }
}
