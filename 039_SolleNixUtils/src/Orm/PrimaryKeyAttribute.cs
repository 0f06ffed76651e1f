/*
 * Column attribute marking a primary key, with autoincrement, null-value and start-value settings
 * that PrimaryKeyMapping copies.
 */
using Sollenix.Commons.Orm;

namespace SolleNix.Utils.Orm
{
    public class PrimaryKeyAttribute : ColumnAttribute
    {
        public PrimaryKeyAttribute()
        {
        }
        public Autoincrement Autoincrement { get; set; }
        public object NullValue { get; set; }
        public object StartValue { get; set; }
    }
}
