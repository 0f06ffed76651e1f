namespace Sollenix.Domain.CommunityDataTypes
{
	using System.Xml.Serialization;

	/// <summary>
	/// Total internet usage
	/// </summary>
	[XmlRoot(ElementName = "internet-usage")]
	public class InternetUsage
	{
		/// <summary>
		/// Sended bytes
		/// </summary>
		[XmlElement(ElementName = "sent")]
		public long Sent { get; set; }

		/// <summary>
		/// Received bytes
		/// </summary>
		[XmlElement(ElementName = "received")]
		public long Received { get; set; }

		/// <summary>
		/// Uptime in filtering mode
		/// </summary>
		[XmlElement(ElementName = "up-time")]
		public long UpTime { get; set; }
	}
}
