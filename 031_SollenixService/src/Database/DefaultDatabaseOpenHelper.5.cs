/*
 * A SQLite open helper that takes a database path and does nothing on creation or upgrade;
 * subclasses override only the hooks they need.
 */
using Sollenix.Commons.Orm;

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
            // do nothing
        }

        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
            // do nothing
        }
    }
}
