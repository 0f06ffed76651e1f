namespace Sollenix.Global.Backend.Dto
{
	using System;
	using System.Xml.Serialization;

	/// <summary>
	/// DTO class for parsing XML async response
	/// </summary>
	[XmlRoot("subscription-status")]
	public class SubscriptionStatusDto
	{
		/// <summary>
		/// Gets or sets status
		/// </summary>
		[XmlElement("status")]
		public string Status { get; set; }

		/// <summary>
		/// Gets or sets next bill date
		/// </summary>
		[XmlElement("next-bill-date")]
		public DateTime NextBillDate { get; set; }
	}
}
