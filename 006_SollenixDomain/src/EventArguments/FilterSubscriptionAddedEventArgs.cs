/*
 * Hands a newly added FilterSubscription to event handlers; the constructor sets the subscription
 * once, and the property returns it without change.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;
	using Sollenix.Domain.Filters;

	[DataContract]
	public class FilterSubscriptionAddedEventArgs: EventArgs
	{
		/// <summary>
		/// The data member attribute includes this private readonly field in the serialized event
		/// arguments.
		/// </summary>
		[DataMember] private readonly FilterSubscription filterSubscription;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public FilterSubscriptionAddedEventArgs(FilterSubscription filterSubscription)
		{
			this.filterSubscription = filterSubscription;
		}

		public FilterSubscription FilterSubscription
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.filterSubscription;
			}
		}
	}
}
