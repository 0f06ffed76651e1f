namespace Sollenix.Domain.CommunityDataTypes
{
	using System.Xml.Serialization;

	/// <summary>
	/// Blocked requests count of one safebrowsing list (StatisticsGeneral.Safebrowsing)
	/// </summary>
	public class SafebrowsingInfo
	{
		/// <summary>
		/// List name
		/// </summary>
		[XmlAttribute("name")]
		public string Name { get; set; }

		/// <summary>
		/// Requests blocked by the list
		/// </summary>
		[XmlAttribute("blocked")]
		public int Blocked { get; set; }
	}
}
