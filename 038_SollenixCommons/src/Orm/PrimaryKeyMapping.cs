using System;
using System.Data;
using System.Reflection;

namespace Sollenix.Commons.Orm
{
    using ColumnMapping = SolleNix.Utils.Orm.ColumnMapping;

    /// <summary>
    /// Defines mapping for primary key columns.
    /// </summary>
    public class PrimaryKeyMapping : ColumnMapping
    {
        /// <summary>
        /// Specifies if value to this key can be set automatically on execution insert statement.
        /// </summary>
        public Autoincrement Autoincrement { get; private set; }

        /// <summary>
        /// This value checks before inserting new row and replaces if detects null value.
        /// Note: Only non CLR object references are allowed.
        /// </summary>
        public object NullValue { get; private set; }

        /// <summary>
        /// This value checks before inserting new row and replaces if detects zero value and specified that value cannot be set by database engine automatically.
        /// If none value is specified does nothing.
        /// Note: Only primitive types are allowed (like int, long etc.).
        /// </summary>
        public object StartValue { get; private set; }

        /// <summary>
        /// Copies the key settings from the attribute once; the mapping properties have private
        /// setters and do not change afterwards.
        /// </summary>
        public PrimaryKeyMapping(SolleNix.Utils.Orm.PrimaryKeyAttribute columnAttribute, PropertyInfo propertyInfo)
            : base(columnAttribute, propertyInfo)
        {
            Autoincrement = columnAttribute.Autoincrement;
            NullValue = columnAttribute.NullValue;
            StartValue = columnAttribute.StartValue;
        }

        public override string ToString()
        {
            return string.Format("@{0}({1} {2} Autoincrement={3} NullValue={4} StartValue={5})", Property.Name, ColumnName, Enum.GetName(typeof(DbType), ColumnType), Enum.GetName(typeof(Autoincrement), Autoincrement), NullValue, StartValue);
        }
    }
}
