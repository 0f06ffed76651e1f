/*
 * Data contract whose three members use lower-case wire names and are all marked required, so
 * deserializing input that lacks any of them throws.
 */
namespace Sollenix.Domain.ParentalControl
{
	using System.Runtime.Serialization;

	[DataContract]
	public class ParentalControlDomainInfoDto
	{
		[DataMember(Name = "blocked", IsRequired = true)]
		public bool Blocked { get; set; }

		[DataMember(Name = "reason", IsRequired = true)]
		public string Reason { get; set; }

		[DataMember(Name = "clientTtl", IsRequired = true)]
		public int ClientTtl { get; set; }
	}
}
