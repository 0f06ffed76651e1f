/*
 * Column mapping for a primary-key property: the constructor hands the attribute and property to
 * the ColumnMapping base, then copies the attribute's autoincrement, null-value and start-value
 * settings into read-only properties.
 */
using Sollenix.Commons.Orm;

namespace SolleNix.Utils.Orm
{
    public class PrimaryKeyMapping : ColumnMapping
    {
        public PrimaryKeyMapping(PrimaryKeyAttribute primaryKeyAttribute, System.Reflection.PropertyInfo propertyInfo)
            : base(primaryKeyAttribute, propertyInfo)
        {
            Autoincrement = primaryKeyAttribute.Autoincrement;
            NullValue = primaryKeyAttribute.NullValue;
            StartValue = primaryKeyAttribute.StartValue;
        }

        public Autoincrement Autoincrement { get; private set; }
        /// <summary>
        /// Typed dynamic although the attribute declares object, so uses of these values bind at
        /// runtime.
        /// </summary>
        public dynamic NullValue { get; private set; }
        public dynamic StartValue { get; private set; }
        public override string ToString()
        {
            return default(string);
        }
    }
}
