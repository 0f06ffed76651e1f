/*
 * Opens the service database and, on first creation, runs the bundled schema script and then
 * restricts access to the file at Locations.DatabasePath. Upgrades are ignored, so a version
 * change leaves the schema unchanged.
 */
using Sollenix.Commons.Files;
using Sollenix.Commons.Orm;
using Sollenix.Commons.Utils;
using Sollenix.Global.Settings;
using Sollenix.Service.Properties;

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
            this.ExecuteSql(Resources.schema);

            AccessControlUtils.ProtectFile(Locations.DatabasePath);
            
            Logger.Info("Finished initializing of the database");
        }

        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
            // do nothing
        }
    }
}
