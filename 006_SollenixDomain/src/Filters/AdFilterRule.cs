using System.Runtime.Serialization;
using Sollenix.Commons.Orm;

namespace Sollenix.Domain.Filters
{
    /// <summary>
    /// Represents Sollenix filter rule.
    /// FilterId + RuleId - composite primary key for adf and databases.
    /// </summary>
    [Table(TableName = "filter_rules")]
	[DataContract]
    public class AdFilterRule
    {
        /// <summary>
        /// Concrete filter id.
        /// </summary>
        [PrimaryKey(ColumnName = "filter_id")]
		[DataMember]
        public int FilterId { get; set; }

        /// <summary>
        /// Rule id. Should be inited.
        /// </summary>
		[DataMember]
        [PrimaryKey(ColumnName = "rule_id", Autoincrement = Autoincrement.Enabled, NullValue = 0, StartValue = 1)]
        public int RuleId { get; set; }

        /// <summary>
        /// Rule text.
        /// </summary>
        [DataMember]
        [Column(ColumnName = "rule_text")]
        public string RuleText { get; set; }

        /// <summary>
        /// Enabled flag.
        /// </summary>
        [Column(ColumnName = "is_enabled")]
        [DataMember]
        public bool IsEnabled { get; set; }
    }
}
