/*
 * Opens an SQLite database at a given path and adds no create or upgrade work of its own.
 */
namespace Sollenix.Service.Database
{
    public class DefaultDatabaseOpenHelper : Sollenix.Commons.Orm.SQLiteOpenHelper
    {
        public DefaultDatabaseOpenHelper(string databasePath)
            : base(databasePath)
        {
        }

        protected override void OnCreate()
        {
        }

        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }
    }
}
