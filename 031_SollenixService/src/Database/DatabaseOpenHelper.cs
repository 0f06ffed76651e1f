/*
 * Opens the main database, at Locations.DatabasePath unless another path is given, and on creation
 * runs the bundled creation script, restricts access to the file and logs; the upgrade hook does
 * nothing.
 */
using Sollenix.Commons.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Files;

namespace Sollenix.Service.Database
{
    public class DatabaseOpenHelper : DefaultDatabaseOpenHelper
    {
        public DatabaseOpenHelper()
            : this(Locations.DatabasePath) { }

        public DatabaseOpenHelper(string databasePath)
            : base(databasePath) { }

        protected override void OnCreate()
        {
            ExecuteSql(Resources.Resources.CreateDatabaseScript);
            AccessControlUtils.ProtectFile(Locations.DatabasePath);
            Logger.Info("[DatabaseOpenHelper.OnCreate] Database created.");
        }

        protected override void OnUpgrade(int oldVersion, int newVersion)
        {

        }
    }
}
