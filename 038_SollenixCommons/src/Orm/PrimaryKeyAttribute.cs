using SolleNix.Utils.Orm;

namespace Sollenix.Commons.Orm
{
    /// <summary>
    /// This attribute defines primary key column.
    /// </summary>
    public class PrimaryKeyAttribute : ColumnAttribute
    {
        /// <summary>
        /// Specifies if value to this key can be set automatically on execution insert statement.
        /// </summary>
        public Autoincrement Autoincrement { get; set; }

        /// <summary>
        /// This value checks before inserting new row and replaces if detects null value.
        /// Note: Only non CLR object references are allowed.
        /// </summary>
        public object NullValue { get; set; }

        /// <summary>
        /// This value checks before inserting new row and replaces if detects zero value and specified that value cannot be set by database engine automatically.
        /// If none value is specified does nothing.
        /// Note: Only primitive types are allowed (like int, long etc.).
        /// </summary>
        public object StartValue { get; set; }
    }
}
