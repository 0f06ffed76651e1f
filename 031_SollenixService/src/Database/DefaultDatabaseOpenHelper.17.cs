using Sollenix.Commons.Orm;

namespace Sollenix.Service.Database
{
    /// <summary>
    /// Default database helper.
    /// </summary>
    public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
    {
        /// <summary>
        /// Creates instance of the default DB helper.
        /// </summary>
        /// <param name="databasePath">Path to database file.</param>
        public DefaultDatabaseOpenHelper(string databasePath)
            : base(databasePath)
        {
        }

        /// <summary>
        /// Called when database needed to be created.
        /// </summary>
        protected override void OnCreate()
        {}

        /// <summary>
        /// Called onn database is upgrading.
        /// </summary>
        /// <param name="oldVersion">Old database version before upgrade.</param>
        /// <param name="newVersion">New database version after upgrade.</param>
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {}
    }
}
