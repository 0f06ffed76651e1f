/*
 * License states numbered 1 to 7. XmlEnum makes XmlSerializer write the number text, for example
 * "4" for WrongKey, while the data contract uses the member names.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Sollenix.Domain.State
{
	[DataContract]
	public enum LicenseStatus
	{
		[EnumMember]
		[XmlEnum("1")]
		Active = 1,
		[XmlEnum("2")]
		[EnumMember]
		Expired = 2,
		[EnumMember]
		[XmlEnum("3")]
		Trial = 3,
		[XmlEnum("4")]
		[EnumMember]
		WrongKey = 4,
		[EnumMember]
		[XmlEnum("5")]
		AlreadyActivated = 5,
		[EnumMember]
		[XmlEnum("6")]
		Blocked = 6,
		[XmlEnum("7")]
		[EnumMember]
		BlockedAppId = 7
	}
}
