/*
 * Creates the database on first use by running the bundled schema script and then restricting
 * access to the file. Upgrades between versions change nothing.
 */
using Sollenix.Commons.Files;
using Sollenix.Commons.Utils;
using Sollenix.Global.Settings;

namespace Sollenix.Service.Database
{
    public class DatabaseOpenHelper : DefaultDatabaseOpenHelper
    {
        public DatabaseOpenHelper(string databasePath)
            : base(databasePath)
        {
        }

        protected override void OnCreate()
        {
            ExecuteSql(Properties.Resources.schema);
            // Protects Locations.DatabasePath, which may differ from the path passed to the
            // constructor.
            AccessControlUtils.ProtectFile(Locations.DatabasePath);
            Logger.Info("Database created");
        }

        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }
    }
}
