using Sollenix.Commons.Orm;

namespace Sollenix.Service.Database
{
    /// <summary>
    /// Default DB open helper
    /// </summary>
    public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
    {
        /// <summary>
        /// create or open database at specified path
        /// </summary>
        /// <param name="databasePath">path to database</param>
        public DefaultDatabaseOpenHelper(string databasePath) : base(databasePath)
        {
        }

        /// <summary>
        /// on database create
        /// </summary>
        protected override void OnCreate()
        {
        }

        /// <summary>
        /// on database upgrade
        /// </summary>
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }
    }
}
