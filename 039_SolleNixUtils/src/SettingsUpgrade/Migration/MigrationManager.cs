/*
 * Builds, once at construction, a list of migration types for the settings type, sorted by
 * migration number and then Order, and keeps it with the container and the version reader. Each
 * ApplyMigrations call reads the version of the updated settings, walks that list in order, skips
 * migrations barred for imports or not meant for that version, and resolves each remaining one
 * from the container before applying it, so a migration works on settings already changed by those
 * before it.
 */
namespace SolleNix.Utils.SettingsUpgrade.Migration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using SolleNix.Utils.Base.Logging;
    using TinyIoC;

    /// <summary>
    /// Finds the migrations of a settings type (classes with a MigrationConfigAttribute that
    /// implement IMigration) in the loaded assemblies, and applies those the settings' version
    /// calls for. Init registers it in the container as IMigrationManager.
    /// </summary>
    public class MigrationManager<TSettings> : IMigrationManager<TSettings>
    {
        private readonly TinyIoCContainer container;
        private readonly Func<TSettings, string> versionGetter;
        private readonly List<(Type Type, MigrationConfigAttribute Config)> migrations;

        public MigrationManager(TinyIoCContainer container, Func<TSettings, string> versionGetter, IEnumerable<Type> candidateTypes)
        {
            this.container = container;
            this.versionGetter = versionGetter;
            this.migrations = candidateTypes
                .Where(t => t.IsClass && !t.IsAbstract && typeof(IMigration<TSettings>).IsAssignableFrom(t))
                .Select(t => (Type: t, Config: t.GetCustomAttribute<MigrationConfigAttribute>()))
                .Where(m => m.Config != null)
                .OrderBy(m => m.Config.Config)
                .ThenBy(m => m.Config.Order)
                .ToList();
        }

        public static void Init(TinyIoCContainer container, Func<TSettings, string> versionGetter)
        {
            // Dynamic assemblies are left out; from the rest, every type that loads is offered as
            // a candidate.
            var types = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(GetLoadableTypes);
            container.Register<IMigrationManager<TSettings>>(new MigrationManager<TSettings>(container, versionGetter, types));
        }

        public void ApplyMigrations(TSettings currentSettings, TSettings updatedSettings, bool isUpgrade)
        {
            string versionText = versionGetter(updatedSettings);
            // An empty, null or unparsable version leaves settingsVersion null, which AppliesTo
            // reads as settings with no version.
            System.Version.TryParse(versionText ?? string.Empty, out var settingsVersion);
            foreach (var migration in migrations)
            {
                if (!isUpgrade && !migration.Config.AllowedInDownloadedConfigsStorage)
                {
                    continue;
                }

                if (!AppliesTo(migration.Config, settingsVersion))
                {
                    continue;
                }

                Logger.Info("Applying migration {0} ({1}) to settings of version {2}", migration.Config.Name, migration.Config.Config, versionText);
                // Resolved through the container on each call, so a migration's constructor
                // dependencies are filled from it.
                var instance = (IMigration<TSettings>)container.Resolve(migration.Type);
                instance.Apply(currentSettings, updatedSettings);
            }
        }

        private static bool AppliesTo(MigrationConfigAttribute config, Version settingsVersion)
        {
            if (settingsVersion == null)
            {
                return config.IsForFirstRun || config.IsForNewUser;
            }

            if (config.AcceptableVersions != null)
            {
                // A listed version must equal the settings' version component by component: "2.1"
                // does not match 2.1.0. When the list is set, Version is not consulted.
                return config.AcceptableVersions.Any(v => System.Version.TryParse(v, out var accepted) && accepted == settingsVersion);
            }

            // Version "2.1" applies to settings saved at 2.0.5 but not at 2.1 or later; an
            // unparsable Version never applies.
            return System.Version.TryParse(config.Version ?? string.Empty, out var introduced) && settingsVersion < introduced;
        }

        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types that failed to load come back as null entries and are dropped.
                return e.Types.Where(t => t != null);
            }
        }
    }
}
