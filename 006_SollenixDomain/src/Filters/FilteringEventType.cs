/*
 * Lists the kinds of filtering event as a data-contract enum. With no explicit values, the members
 * number from 0 for UrlBlockedByFilter to 7 for Error, so reordering them changes those numbers.
 */
using System.Runtime.Serialization;

namespace Sollenix.Domain.Filters
{
	[DataContract]
	public enum FilteringEventType
	{
		[EnumMember]
		UrlBlockedByFilter,
		[EnumMember]
		BlockedByParentalControl,
		[EnumMember]
		UrlBlockedBySafebrowsing,
		[EnumMember]
		UrlWhiteListed,
		[EnumMember]
		PageContentFiltered,
		[EnumMember]
		JsBlockedByContent,
		[EnumMember]
		RequestProcessed,
		[EnumMember]
		Error
	}
}
