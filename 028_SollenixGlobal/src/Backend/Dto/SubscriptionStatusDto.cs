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
		// Status and duration codes as LicenseInfo names them; the values follow the lower-case names of
		// the subscription states (SubscriptionState_past_due ...), the server's codes are not in the first commit.
		public const string CODE_ACTIVE = "active";
		public const string CODE_PAST_DUE = "past_due";
		public const string CODE_PAUSED = "paused";
		public const string CODE_DELETED = "deleted";
		public const string DURATION_YEARLY = "yearly";
		public const string DURATION_MONTHLY = "monthly";

		/// <summary>
		/// Gets or sets the subscription duration (DURATION_YEARLY, DURATION_MONTHLY ...)
		/// </summary>
		[XmlElement("duration")]
		public string Duration { get; set; }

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
