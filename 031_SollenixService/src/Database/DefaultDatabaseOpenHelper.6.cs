using Sollenix.Commons.Orm;
using Sollenix.Commons.Utils;

namespace Sollenix.Service.Database
{
    /// <summary>
    /// Default database open helper.
    /// </summary>
    /// <seealso cref="Sollenix.Commons.Orm.SQLiteOpenHelper" />
    public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
    {
        /// <inheritdoc />
        protected override void OnCreate()
        {
        }

        /// <inheritdoc />
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }
    }
}
