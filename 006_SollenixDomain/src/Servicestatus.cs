/*
 * Service states sent over WCF; with no explicit values, Idle is 0, Works is 1 and Exception is 2.
 */
using System.Runtime.Serialization;

namespace Sollenix.Domain
{
	[DataContract]
	public enum ServiceStatus
	{
		[EnumMember]
		Idle,
		[EnumMember]
		Works,
		[EnumMember]
		Exception
	}
}
