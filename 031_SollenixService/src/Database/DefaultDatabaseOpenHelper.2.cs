#region

using SolleNix.Utils.Orm;

#endregion

namespace Sollenix.Service.Database
{
    public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
    {
        #region Methods

        // Called when the database is created for the first time. This is where the
        // creation of tables and the initial population of the tables should happen.
        protected override void OnCreate()
        {
            // Table creation runs here only when the database file is new.
            CreateDefaultTables();
        }

        // Called when the database needs to be upgraded.
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
            // Each schema change between oldVersion and newVersion is handled by
            // UpgradeDefaultDatabase.
            UpgradeDefaultDatabase(oldVersion, newVersion);
        }

        #endregion
    }
}
