/*
 * Opens a SQLite database at the given path with empty create and upgrade hooks, which suits
 * reading an already populated file such as the default database.
 */
using Sollenix.Commons.Files;
using Sollenix.Commons.Orm;
using Sollenix.Commons.Utils;

namespace Sollenix.Service.Database
{
    public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
    {
        public DefaultDatabaseOpenHelper(string databasePath)
            : base(databasePath)
        {
        }

        protected override void OnCreate()
        {
            // nothing
        }

        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
            // nothing
        }
    }
}
