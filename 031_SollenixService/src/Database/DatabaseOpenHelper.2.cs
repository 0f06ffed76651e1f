using SolleNix.Utils.Orm;

namespace Sollenix.Service.Database
{
    public class DatabaseOpenHelper : DefaultDatabaseOpenHelper
    {
        #region Methods

        // Called when the database is created for the first time. This is where the
        // creation of tables and the initial population of the tables should happen.
        protected override void OnCreate()
        {
            // Runs only on first creation and builds the default tables.
            CreateDefaultTables();
        }

        // Called when the database needs to be upgraded.
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
            // Passes both version numbers on, so the default upgrade path chooses the steps
            // between them.
            UpgradeDefaultDatabase(oldVersion, newVersion);
        }

        #endregion
    }
}
