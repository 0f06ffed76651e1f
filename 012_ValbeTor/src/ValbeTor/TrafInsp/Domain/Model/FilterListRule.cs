/*
 * Maps one row of the filter_rules table, holding one rule's text and its enabled flag.
 */
using Sollenix.Commons.Orm;

namespace ValbeTor.TrafInsp.Domain.Model
{
    [Table(TableName = "filter_rules")]
    public class FilterListRule
    {
        public FilterListRule()
        {
        }

        /// <summary>
        /// Both FilterId and RuleId carry PrimaryKey, so a row is identified by the pair rather
        /// than by FilterId alone.
        /// </summary>
        [PrimaryKey(ColumnName = "filter_id")]
        public long FilterId { get; set; }

        [PrimaryKey(ColumnName = "rule_id")]
        public long RuleId { get; set; }

        [Column(ColumnName = "rule_text")]
        public string RuleText { get; set; }

        [Column(ColumnName = "enabled")]
        public bool Enabled { get; set; }
    }
}
