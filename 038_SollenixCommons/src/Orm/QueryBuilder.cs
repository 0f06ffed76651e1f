/*
 * Builds SQL text for a mapped table from a TableMapping, taking column lists from ColumnMappings
 * and the key condition from PrimaryKeyMappings. Values never go into the text: every column
 * appears as a named parameter @ColumnName, so the caller must bind parameters with those names.
 * Select, delete and update builders reuse a shorter statement as their prefix, for example
 * BuildSelect starting from BuildSelectAll. Every statement that needs a key condition fails
 * through BuildPrimaryKeyWhere when the table has no primary key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Sollenix.Commons.Orm
{
    using ColumnMapping = SolleNix.Utils.Orm.ColumnMapping;

    internal static class QueryBuilder
    {
        #region Methods

        private static string GetSeparatedColumnNames(string delimiter, string columnFormat, IEnumerable<ColumnMapping> columnMappings)
        {
            var sb = new StringBuilder();
            var isFirst = true;
            foreach (var columnMapping in columnMappings)
            {
                if (isFirst)
                    isFirst = false;
                else
                    sb.Append(delimiter);
                sb.AppendFormat(columnFormat, columnMapping.ColumnName);
            }
            return sb.ToString();
        }
        private static string BuildPrimaryKeyWhere(TableMapping tableMapping)
        {
            // PrimaryKeyMappings is null when the type has no key column, so statements that
            // address a single row cannot be built.
            if (tableMapping.PrimaryKeyMappings == null)
                throw new MappingException("Cannot build this statement for table without primary key for " + tableMapping.TableName);
            var sb = new StringBuilder();
            foreach (var primaryKeyMapping in tableMapping.PrimaryKeyMappings)
            {
                if (sb.Length > 0)
                    sb.Append(" AND ");
                sb.AppendFormat("{0}=@{0}", primaryKeyMapping.ColumnName);
            }
            return sb.ToString();
        }
        #endregion

        #region Построители запросов

        public static string BuildSelectAll(TableMapping tableMapping)
        {
            var query = new StringBuilder();
            query.Append("SELECT ");
            query.Append(GetSeparatedColumnNames(", ", "{0}", tableMapping.ColumnMappings));
            query.Append(" FROM ");
            query.Append(tableMapping.TableName);
            return query.ToString();
        }
        /// <summary>
        /// Yields the next key as the largest stored value plus one. On an empty table MAX is NULL,
        /// so the query returns NULL.
        /// </summary>
        public static string BuildSelectMaxAutoincrement(TableMapping tableMapping, PrimaryKeyMapping primaryKeyMapping)
        {
            var query = new StringBuilder();
            query.Append("SELECT MAX(");
            query.Append(primaryKeyMapping.ColumnName);
            query.Append(") + 1 FROM ");
            query.Append(tableMapping.TableName);
            return query.ToString();
        }
        /// <summary>
        /// whereClause is appended as given after WHERE, so it must not begin with WHERE itself,
        /// and the caller binds any parameters it uses.
        /// </summary>
        public static string BuildSelectCustom(TableMapping tableMapping, string whereClause)
        {
            var query = new StringBuilder(BuildSelectAll(tableMapping));
            query.Append(" WHERE ");
            query.Append(whereClause);
            return query.ToString();
        }
        public static string BuildSelect(TableMapping tableMapping)
        {
            var query = new StringBuilder(BuildSelectAll(tableMapping));
            query.Append(" WHERE ");
            query.Append(BuildPrimaryKeyWhere(tableMapping));
            return query.ToString();
        }
        public static string BuildInsert(TableMapping tableMapping)
        {
            var query = new StringBuilder();
            query.AppendFormat("INSERT INTO {0} (", tableMapping.TableName);
            query.Append(GetSeparatedColumnNames(", ", "{0}", tableMapping.ColumnMappings));
            query.Append(") VALUES (");
            query.Append(GetSeparatedColumnNames(", ", "@{0}", tableMapping.ColumnMappings));
            query.Append(")");
            return query.ToString();
        }
        public static string BuildDeleteAll(TableMapping tableMapping)
        {
            var query = new StringBuilder();
            query.AppendFormat("DELETE FROM {0}", tableMapping.TableName);
            return query.ToString();
        }
        public static string BuildDelete(TableMapping tableMapping)
        {
            var query = new StringBuilder();
            query.Append(BuildDeleteAll(tableMapping));
            query.Append(" WHERE ");
            query.Append(BuildPrimaryKeyWhere(tableMapping));
            return query.ToString();
        }
        public static string BuildUpdate(TableMapping tableMapping)
        {
            var query = new StringBuilder();
            query.AppendFormat("UPDATE {0} SET ", tableMapping.TableName);
            query.Append(GetSeparatedColumnNames(", ", "{0}=@{0}", tableMapping.ColumnMappings));
            query.Append(" WHERE ");
            query.Append(BuildPrimaryKeyWhere(tableMapping));
            return query.ToString();
        }

        public static string BuildVacuum()
        {
            var query = new StringBuilder();
            query.AppendFormat("VACUUM");
            return query.ToString();
        }
        #endregion
    }
}
