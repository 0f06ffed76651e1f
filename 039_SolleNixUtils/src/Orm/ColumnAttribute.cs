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
        public DbType ColumnType { get; set; }
    }
}
