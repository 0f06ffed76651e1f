/*
 * Supplies an SQLiteOpenHelper whose create and upgrade hooks do nothing, so subclasses override
 * only the hooks they need.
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
            // No implementation.
        }

        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
            // No implementation.
        }
    }
}
