/*
 * Runs one SQL statement on a connection the caller has already opened and still owns, outside any
 * MapperTransaction; MappingController uses it to create tables and DataMapper uses it for Vacuum.
 */
using System.Data.Common;

namespace SolleNix.Utils.Orm
{
    public abstract class DbExecutor
    {
        #region Public methods

        public static void ExecuteNonQuery(DbConnection connection, string sql, params object[] parameters)
        {
            var cmd = connection.CreateCommand();
            cmd.CommandText = sql;
            SetParameters(cmd, parameters);
            cmd.ExecuteNonQuery();
        }
        public static object ExecuteScalar(DbConnection connection, string sql, params object[] parameters)
        {
            var cmd = connection.CreateCommand();
            cmd.CommandText = sql;
            SetParameters(cmd, parameters);
            return cmd.ExecuteScalar();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Adds one positional parameter per value, in array order, so each value lines up with the
        /// statement's matching ? placeholder; values are stored exactly as given, with no DBNull
        /// substitution.
        /// </summary>
        private static void SetParameters(DbCommand cmd, params object[] parameters)
        {
            foreach (var param in parameters)
            {
                var dbParam = cmd.CreateParameter();
                dbParam.Value = param;
                cmd.Parameters.Add(dbParam);
            }
        }

        #endregion
    }
}
