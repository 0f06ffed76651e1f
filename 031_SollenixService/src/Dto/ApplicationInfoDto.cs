/*
 * XML-serializable model of a license response whose root element is "response"; each property
 * maps to the kebab-case element named in its attribute.
 */
using System;
using System.Xml.Serialization;

namespace Sollenix.Service.Dto
{
	[XmlRoot("response")]
	public class ApplicationInfoDto
	{
		[XmlElement("license-status")]
		public string Status { get; set; }
		
		[XmlElement("days-to-expire")]
		public int DaysToExpire { get; set; }
		
		[XmlElement("application-key")]
		public string ApplicationKey { get; set; }
		
		/// <summary>
		/// A missing int or date element leaves the default value, while text that cannot be parsed
		/// makes XmlSerializer throw.
		/// </summary>
		[XmlElement("expiration-date")]
		public DateTime ExpirationDate { get; set; }
		
		[XmlElement("license-price")]
		public string LicensePrice { get; set; }
		
		[XmlElement("discount-text")]
		public string DiscountText { get; set; }
		
		[XmlElement("buy-url")]
		public string BuyUrl { get; set; }
		
		[XmlElement("license-max-computers-count")]
		public int LicenseMaxComputersCount { get; set; }
		
		[XmlElement("license-computers-count")]
		public int LicenseComputersCount { get; set; }
		
		[XmlElement("license-type")]
		public string LicenseType { get; set; }
	}
}
