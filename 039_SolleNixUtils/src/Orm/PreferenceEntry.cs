/*
 * One row of the __preferences table: key and type form the primary key, and value holds the JSON
 * that PreferencesMapper serializes.
 */
namespace SolleNix.Utils.Orm
{
    using System;

    using Newtonsoft.Json;

    [Table(TableName = "__preferences")]
    public class PreferenceEntry
    {
        [PrimaryKey(ColumnName = "key")]
        public string Key { get; set; }

        [PrimaryKey(ColumnName = "type")]
        public string Type { get; set; }

        [Column(ColumnName = "value")]
        public string Value { get; set; }

        public PreferenceEntry()
        {
        }
    }
}
