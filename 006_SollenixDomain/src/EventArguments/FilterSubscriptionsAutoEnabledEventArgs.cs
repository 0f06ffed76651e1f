/*
 * Passes the list of filter subscriptions that were turned on automatically to event handlers, as
 * a read-only property over one stored list.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;
	using Sollenix.Domain.Filters;

	[DataContract]
	public class FilterSubscriptionsAutoEnabledEventArgs: EventArgs
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public FilterSubscriptionsAutoEnabledEventArgs(List<FilterSubscription> filterSubscriptions)
		{
			// Only the reference is stored, so changes the caller makes to the list later are
			// visible through FilterSubscriptions.
			this.filterSubscriptions = filterSubscriptions;
		}

		public List<FilterSubscription> FilterSubscriptions
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.filterSubscriptions;
			}
		}

		/// <summary>
		/// Readonly fixes which list is held, not what it contains.
		/// </summary>
		[DataMember] private readonly List<FilterSubscription> filterSubscriptions;
	}
}
