namespace SolleNix.Utils.Orm
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    /// <summary>
    /// How a class maps to a table: the name from its TableAttribute, a column for each property
    /// with a ColumnAttribute, and the properties with a PrimaryKeyAttribute as the key.
    /// </summary>
    public class TableMapping
    {
        private static readonly ConcurrentDictionary<Type, TableMapping> Mappings = new ConcurrentDictionary<Type, TableMapping>();

        private TableMapping(Type type)
        {
            var tableAttribute = (TableAttribute)Attribute.GetCustomAttribute(type, typeof(TableAttribute), false);
            if (tableAttribute == null)
            {
                throw new MappingException("No TableAttribute on class " + type.FullName);
            }

            TableName = tableAttribute.TableName ?? type.Name;
            var columns = new List<ColumnMapping>();
            var keys = new List<PrimaryKeyMapping>();
            foreach (var property in type.GetProperties())
            {
                var columnAttribute = (ColumnAttribute)Attribute.GetCustomAttribute(property, typeof(ColumnAttribute), true);
                if (columnAttribute is PrimaryKeyAttribute primaryKeyAttribute)
                {
                    var key = new PrimaryKeyMapping(primaryKeyAttribute, property);
                    keys.Add(key);
                    columns.Add(key);
                }
                else if (columnAttribute != null)
                {
                    columns.Add(new ColumnMapping(columnAttribute, property));
                }
            }

            if (keys.Count == 0)
            {
                throw new MappingException("No primary key on class " + type.FullName);
            }

            // The mapper finds rows by the first key; further keys only widen the table's key.
            PrimaryKey = keys[0];
            PrimaryKeys = keys;
            Columns = columns;
        }

        public string TableName { get; }

        /// <summary>
        /// Every column, the primary key included, in the order of the class's properties.
        /// </summary>
        public IList<ColumnMapping> Columns { get; }

        public PrimaryKeyMapping PrimaryKey { get; }

        public IList<PrimaryKeyMapping> PrimaryKeys { get; }

        /// <summary>
        /// The mapping of the type, built once per type.
        /// </summary>
        public static TableMapping GetTableMappingFrom(Type type)
        {
            return Mappings.GetOrAdd(type, t => new TableMapping(t));
        }

        /// <summary>
        /// CREATE TABLE IF NOT EXISTS for SQLite. An Int64 key is the row id, so an insert
        /// without a key value gets the next one.
        /// </summary>
        public string BuildCreateTableStatement()
        {
            bool singleKey = PrimaryKeys.Count == 1;
            var columns = Columns.Select(c => string.Format("\"{0}\" {1}{2}", c.ColumnName, GetSqlType(c.ColumnType),
                singleKey && c == PrimaryKey ? " PRIMARY KEY" : string.Empty)).ToList();
            if (!singleKey)
            {
                columns.Add("PRIMARY KEY (\"" + string.Join("\", \"", PrimaryKeys.Select(k => k.ColumnName)) + "\")");
            }

            return string.Format("CREATE TABLE IF NOT EXISTS \"{0}\" ({1});", TableName, string.Join(", ", columns));
        }

        /// <summary>
        /// SQLite type names that the provider reads back as the property's own type.
        /// </summary>
        private static string GetSqlType(DbType dbType)
        {
            switch (dbType)
            {
                case DbType.Boolean: return "BOOLEAN";
                case DbType.Byte: return "TINYINT";
                case DbType.Int16: return "SMALLINT";
                case DbType.Int32: return "INT";
                case DbType.Int64: return "INTEGER";
                case DbType.UInt16: return "UNSIGNEDSMALLINT";
                case DbType.UInt32: return "UNSIGNEDINT";
                case DbType.UInt64: return "UNSIGNEDBIGINT";
                case DbType.Double: return "DOUBLE";
                case DbType.Single: return "REAL";
                case DbType.Decimal: return "DECIMAL";
                case DbType.DateTime: return "DATETIME";
                case DbType.Binary: return "BLOB";
                default: return "TEXT";
            }
        }
    }
}
