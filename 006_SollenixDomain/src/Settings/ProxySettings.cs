/*
 * Proxy choice with values 1 to 3. Each member's XmlEnum text matches its number, so XML holds "2"
 * for UseDefaultProxy rather than its name.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Sollenix.Domain.Settings
{
	[DataContract]
	public enum ProxySettings
	{
		[XmlEnum("1")]
		[EnumMember]
		WithoutProxy = 1,
		[EnumMember]
		[XmlEnum("2")]
		UseDefaultProxy = 2,
		[XmlEnum("3")]
		[EnumMember]
		ManualProxySettings = 3
	}
}
