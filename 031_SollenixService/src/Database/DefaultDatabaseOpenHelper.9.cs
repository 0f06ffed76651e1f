/*
 * Opens a SQLite database with empty create and upgrade hooks, so nothing is set up on open. It
 * reads the bundled default database and is the base for DatabaseOpenHelper.
 */
using System.Runtime.CompilerServices;
using Sollenix.Commons.Orm;

namespace Sollenix.Service.Database
{
    public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
    {
        public DefaultDatabaseOpenHelper(string databasePath) : base(databasePath)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnCreate()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }
    }
}
