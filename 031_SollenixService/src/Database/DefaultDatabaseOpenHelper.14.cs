/*
 * Subclasses the ORM's SQLite open helper with empty create and upgrade hooks, so neither creates
 * schema nor migrates existing tables.
 */
namespace Sollenix.Service.Database
{
    using System.Runtime.CompilerServices;
    using Sollenix.Commons.Orm;

    public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
    {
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
