/*
 * Runs parameterised SQL on a DbConnection: each public method creates a command on the
 * connection, sets its text, adds parameters through AddParameters, executes it and disposes it.
 */
using System.Data.Common;

namespace Sollenix.Commons.Orm
{
    /// <summary>
    /// Helper to execute db queries
    /// </summary>
    public static class DbExecutor
    {
        /// <summary>
        /// Executes a specified SQL query
        /// </summary>
        public static void ExecuteNonQuery(DbConnection connection, string sql, params object[] parameters)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                AddParameters(command, parameters);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Executes a specified SQL query and return a result
        /// </summary>
        public static object ExecuteScalar(DbConnection connection, string sql, params object[] parameters)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                AddParameters(command, parameters);

                return command.ExecuteScalar();
            }
        }

        private static void AddParameters(DbCommand command, params object[] parameters)
        {
            // A null or empty array adds no parameters, so plain SQL needs no arguments.
            if (parameters != null && parameters.Length > 0)
            {
                // Arguments come as name-value pairs, so ("id", 5, "name", "x") gives @id = 5 and
                // @name = "x"; an odd count throws IndexOutOfRangeException at i + 1.
                for (var i = 0; i < parameters.Length; i += 2)
                {
                    var parameter = command.CreateParameter();
                    parameter.Value = parameters[i + 1];
                    // Callers pass names without the prefix, and "@" is added here.
                    parameter.ParameterName = "@" + parameters[i];
                    command.Parameters.Add(parameter);
                }
            }
        }
    }
}
