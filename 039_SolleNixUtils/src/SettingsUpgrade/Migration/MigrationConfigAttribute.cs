namespace SolleNix.Utils.SettingsUpgrade.Migration
{
    using System;

    /// <summary>
    /// When a migration applies: settings saved by a program older than Version, or saved by one
    /// of the AcceptableVersions; settings without a version (a first run, a new user) only get
    /// the migrations marked for them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class MigrationConfigAttribute : Attribute
    {
        public MigrationConfigAttribute(
            float config,
            string name,
            string version,
            string[] acceptableVersions = null,
            bool allowedInDownloadedConfigsStorage = true,
            bool isForFirstRun = false,
            bool isForNewUser = false,
            int order = 0)
        {
            Config = config;
            Name = name;
            Version = version;
            AcceptableVersions = acceptableVersions;
            AllowedInDownloadedConfigsStorage = allowedInDownloadedConfigsStorage;
            IsForFirstRun = isForFirstRun;
            IsForNewUser = isForNewUser;
            Order = order;
        }

        /// <summary>
        /// The migration's number; migrations run in the order of their numbers.
        /// </summary>
        public float Config { get; }

        public string Name { get; }

        public string Version { get; }

        public string[] AcceptableVersions { get; }

        /// <summary>
        /// Whether the migration also runs on settings that come from outside (an import).
        /// </summary>
        public bool AllowedInDownloadedConfigsStorage { get; }

        public bool IsForFirstRun { get; }

        public bool IsForNewUser { get; }

        /// <summary>
        /// Orders migrations that share a number.
        /// </summary>
        public int Order { get; }
    }
}
