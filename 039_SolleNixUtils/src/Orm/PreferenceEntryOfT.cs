namespace SolleNix.Utils.Orm
{
    /// <summary>
    /// A row of the preferences table whose value is kept in the serializer's form T (text or bytes).
    /// </summary>
    [Table(TableName = "__preferences")]
    public class PreferenceEntry<T>
    {
        [PrimaryKey(ColumnName = "key")]
        public string Key { get; set; }

        [PrimaryKey(ColumnName = "type")]
        public string Type { get; set; }

        [Column(ColumnName = "value")]
        public T Value { get; set; }
    }
}
