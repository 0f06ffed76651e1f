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

    /// <summary>
    /// Moves the stored <typeparamref name="TOldJsonModel"/> into <typeparamref name="TNewProtobufModel"/>
    /// (written for the build: the container registers each migration under it)
    /// </summary>
    public interface IMigrateFrom<TOldJsonModel, TNewProtobufModel> : IMigrateFrom
    {
    }
}
