/*
 * Filtering mode: Redirect is 1 and Proxy follows as 2, and XmlEnum makes XML hold those numbers
 * rather than the names.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Sollenix.Domain.Settings
{
	[DataContract]
	public enum FiltrationMode
	{
		[EnumMember]
		[XmlEnum("1")]
		Redirect = 1,
		[XmlEnum("2")]
		[EnumMember]
		Proxy
	}
}
