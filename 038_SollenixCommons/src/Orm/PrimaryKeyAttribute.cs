namespace Sollenix.Commons.Orm
{
    /// <summary>
    /// This attribute defines primary key column.
    /// Autoincrement (whether the key can be set automatically on insert), NullValue (replaced when
    /// found before inserting a row) and StartValue (the first value generated) come from
    /// SolleNix.Utils.Orm, whose mapper reads them.
    /// </summary>
    public class PrimaryKeyAttribute : SolleNix.Utils.Orm.PrimaryKeyAttribute
    {
    }
}
