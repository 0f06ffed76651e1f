/*
 * License kinds numbered 1 to 4, written in XML as their number text, such as "3" for Bonus, and
 * by name in data contracts.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Sollenix.Domain.State
{
	[DataContract]
	public enum LicenseType
	{
		[EnumMember]
		[XmlEnum("1")]
		Standard = 1,
		[EnumMember]
		[XmlEnum("2")]
		Premium = 2,
		[EnumMember]
		[XmlEnum("3")]
		Bonus = 3,
		[EnumMember]
		[XmlEnum("4")]
		Beta = 4
	}
}
