namespace SolleNix.Utils.SettingsUpgrade.Migration
{
    /// <summary>
    /// One settings migration: it reads the current settings and changes the updated ones.
    /// The class carries a MigrationConfigAttribute that says when it applies.
    /// </summary>
    public interface IMigration<in TSettings>
    {
        void Apply(TSettings currentSettings, TSettings updatedSettings);
    }

    public interface IMigrationManager<in TSettings>
    {
        /// <summary>
        /// Applies, in the order of their numbers, the migrations that the version of the updated
        /// settings calls for. isUpgrade is false for settings that come from outside (an
        /// import); migrations not allowed for those are skipped then.
        /// </summary>
        void ApplyMigrations(TSettings currentSettings, TSettings updatedSettings, bool isUpgrade);
    }
}
