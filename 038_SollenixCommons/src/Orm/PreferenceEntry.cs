/*
 * Maps rows of __preferences: key and type together form the primary key, and value holds the
 * string.
 */
namespace Sollenix.Commons.Orm
{    
    [Table(TableName = "__preferences")]
    public class PreferenceEntry
    {
        [PrimaryKey(ColumnName = "key")]
        public string Key { get; set; }
        [PrimaryKey(ColumnName = "type")]
        public string Type { get; set; }
        [Column(ColumnName = "value")]
        public string Value { get; set; }
    }
}
