/*
 * Opens a SQLite database at a given path and, when it is created, builds it from the bundled
 * schema script alone, with no rows added and no upgrade steps.
 */
using System.Runtime.CompilerServices;
using Sollenix.Commons.Orm;
using Sollenix.Commons.Utils;
using Sollenix.Service.Properties;


namespace Sollenix.Service.Database
{
    public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DefaultDatabaseOpenHelper(string databasePath)
            : base(databasePath)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnCreate()
        {
            ExecuteSql(Resources.schema);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }
    }
}
