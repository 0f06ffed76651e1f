using System;
using System.Data;

namespace SolleNix.Utils.Orm
{
    /// <summary>
    /// Annotation for class property that handles db column
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        /// <summary>
        /// Column name
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// DbType that suits to your needs can be found at http://msdn.microsoft.com/en-us/library/system.data.dbtype.aspx
        /// </summary>
        public DbType ColumnType
        {
            get { return columnType ?? default(DbType); }
            set { columnType = value; }
        }

        /// <summary>
        /// ColumnMapping reads the settings under these names: the column name, and the column
        /// type or null when none was set (the property's type decides then).
        /// </summary>
        internal string Name => ColumnName;

        internal DbType? DbType => columnType;

        private DbType? columnType;
    }
}
