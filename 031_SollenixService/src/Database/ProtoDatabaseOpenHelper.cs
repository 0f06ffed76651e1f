/*
 * Opens the database at Locations.ProtoDatabasePath and on creation runs the same creation script
 * as the main database, restricts access to the file and logs; upgrades use the inherited empty
 * hook.
 */
using Sollenix.Commons.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Files;

namespace Sollenix.Service.Database
{
    public class ProtoDatabaseOpenHelper : DefaultDatabaseOpenHelper
    {
        public ProtoDatabaseOpenHelper()
            : base(Locations.ProtoDatabasePath) { }

        protected override void OnCreate()
        {
            ExecuteSql(Resources.Resources.CreateDatabaseScript);
            AccessControlUtils.ProtectFile(Locations.ProtoDatabasePath);
            Logger.Info("[ProtoDatabaseOpenHelper.OnCreate] Database created.");
        }
    }
}
