using System.Runtime.CompilerServices;
using Sollenix.Commons.Orm;
using Sollenix.Service.Properties;

namespace Sollenix.Service.Database
{
    /// <summary>
    /// Default database helper with providing default schema
    /// </summary>
    public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="databasePath">Database path</param>
        public DefaultDatabaseOpenHelper(string databasePath)
            : base(databasePath)
        {
        }

        /// <summary>
        /// Callback for creating schema
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnCreate()
        {
            // Create schema
            ExecuteSql(Resources.schema);
        }

        /// <summary>
        /// Callback called when schema being updated
        /// </summary>
        /// <param name="oldVersion">Update from this version</param>
        /// <param name="newVersion">Update to this version</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }
    }
}
