namespace Sollenix.Service.Resources
{
    /// <summary>
    /// The service's own resources: the schema script that DatabaseOpenHelper and ProtoDatabaseOpenHelper run
    /// when they create a database, and the message the settings URL strategies throw for a bad URL.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Both databases are read and written only through preferences mappers (PreferenceEntry), so the schema
        /// is the one preferences table: key and type form the primary key, value keeps text or bytes as stored.
        /// </summary>
        internal const string CreateDatabaseScript =
            "CREATE TABLE IF NOT EXISTS \"__preferences\" (\"key\" TEXT NOT NULL, \"type\" TEXT NOT NULL, \"value\", " +
            "PRIMARY KEY (\"key\", \"type\"));";

        internal const string InvalidUrl = "Invalid settings URL";
    }
}
