namespace Sollenix.Service.Upgrade.ObsoleteMigrations
{
    /// <summary>
    /// Base type for obsolete migrations. 
    /// </summary>
    public interface IMigrateFrom
    {
        /// <summary>
        /// Runs this migration. Each obsolete migration provides its own steps here.
        /// </summary>
        void Migrate();
    }
}
