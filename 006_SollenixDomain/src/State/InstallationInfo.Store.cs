using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Domain.State
{
    /// <summary>
    /// The store that the service's LicenseService reads (Instance) and writes (SaveToFiles); the first commit
    /// does not hold it. Written as a plain file store: loaded once from the file "installed" (the name
    /// Locations.InstallationFile uses) under the service's data folder through the class's own ISerializable
    /// serialization, and saved back there. A missing or unreadable file gives the registry defaults; no id is
    /// made here.
    /// </summary>
    public partial class InstallationInfo
    {
        private static readonly Lazy<InstallationInfo> instance = new Lazy<InstallationInfo>(Load);

        public static InstallationInfo Instance => instance.Value;

        private static string StoreFile => Path.Combine(Sollenix.Commons.Settings.Locations.ProgramDataDirectory, "installed");

        private static InstallationInfo Load()
        {
            try
            {
                if (File.Exists(StoreFile))
                {
                    using (var stream = File.OpenRead(StoreFile))
                    {
                        return (InstallationInfo)new BinaryFormatter().Deserialize(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Failed to read installation info from {0}: {1}", StoreFile, ex);
            }

            return new InstallationInfo
            {
                ApplicationId = "NOT_INSTALLED",
                AffiliateId = string.Empty,
                CouponId = string.Empty,
                AppVersion = string.Empty,
                InstallerProcessChain = "unknown"
            };
        }

        public static void SaveToFiles(InstallationInfo info)
        {
            using (var stream = File.Create(StoreFile))
            {
                new BinaryFormatter().Serialize(stream, info);
            }
        }
    }
}
