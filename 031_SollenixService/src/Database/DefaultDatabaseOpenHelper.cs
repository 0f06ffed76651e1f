/*
 * Base helper that passes a fixed key and schema version 1 to the SQLite open helper; its create
 * and upgrade hooks do nothing, leaving derived helpers to override them.
 */
using SolleNix.Utils.Orm;
using SQLiteOpenHelper = Sollenix.Commons.Orm.SQLiteOpenHelper;

namespace Sollenix.Service.Database
{
    public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
    {
        private const string DatabaseKey = "DATABASE_KEY_PLACEHOLDER";
        private const int DatabaseVersion = 1;

        public DefaultDatabaseOpenHelper(string databasePath)
            : base(databasePath, DatabaseKey, DatabaseVersion) { }

        protected override void OnCreate()
        {

        }

        protected override void OnUpgrade(int oldVersion, int newVersion)
        {

        }
    }
}
