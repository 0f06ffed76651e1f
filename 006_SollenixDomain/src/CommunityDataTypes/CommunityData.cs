namespace Sollenix.Domain.CommunityDataTypes
{
	using System;
	using System.Xml.Serialization;

	using Sollenix.Commons.Orm;

	/// <summary>
	/// Base class for community data
	/// </summary>
	[XmlRoot(ElementName = "community-data")]
	[Table(TableName = "community_data")]
	public class CommunityData
	{
		///<summary>
		/// Date of collecting data 
		///</summary>
		[XmlElement(ElementName = "time-added")]
		public DateTime TimeAddeded { get; set; }

		///<summary>
		/// Collected data to xml format
		///</summary>
		[XmlElement(ElementName = "data")]
		public string Data { get; set; }

		///<summary>
		/// Collected data type (filter rules, statistics, etc.)
		///</summary>
		[XmlElement(ElementName = "type")]
		public string Type { get; set; }
	}
}
