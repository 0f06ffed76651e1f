using System;
using System.Data;

namespace Sollenix.Commons.Orm
{
    /// <summary>
    /// Class ColumnAttribute.
    /// This is what describes Sqlite column.
    /// You can map column to the class property or set its name explicitly
    /// and specify database type.

    /// If ColumnAttribute on the property is absent, database column name
    /// is a property name.

    /// If Type is set to DbType.Object, type is guessed by the inner database machinery.

    /// You can set value to database when saving simple types (string, int, DateTime, etc.).
    /// Composite type (e.g list<string>) are not supported.

    /// Serialize such properties and then save as Blob.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : SolleNix.Utils.Orm.ColumnAttribute
    {
        /// <summary>
        /// Class ColumnAttribute ctor. ColumnName and ColumnType come from SolleNix.Utils.Orm, whose mapper reads them.
        /// </summary>
        public ColumnAttribute()
        {
        }
    }

}