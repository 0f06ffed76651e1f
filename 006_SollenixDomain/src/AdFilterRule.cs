/*
 * Maps one ad-filter rule to a row of the filter_rules table and exposes it for data-contract
 * serialization. Each row is keyed by the pair of filter id and rule id.
 */
namespace Sollenix.Domain
{
	using System.Runtime.Serialization;
	
	using Sollenix.Commons.Orm;
	
	
	[System.Runtime.Serialization.DataContractAttribute()]
	[Sollenix.Commons.Orm.TableAttribute(TableName="filter_rules")]
	public class AdFilterRule
	{
		
		[Sollenix.Commons.Orm.PrimaryKeyAttribute(ColumnName="filter_id")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int FilterId
		{
			get;
			set;
		}
		
		/// <summary>
		/// Second key column; the ORM attribute declares it autoincrementing from 1 and treats 0 as
		/// unset.
		/// </summary>
		[Sollenix.Commons.Orm.PrimaryKeyAttribute(ColumnName="rule_id", Autoincrement=Autoincrement.MinValue, NullValue=0, StartValue=1)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int RuleId
		{
			get;
			set;
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string RuleText
		{
			get;
			set;
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool IsEnabled
		{
			get;
			set;
		}
	}
}
