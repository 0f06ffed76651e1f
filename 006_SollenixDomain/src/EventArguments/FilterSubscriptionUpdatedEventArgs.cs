/*
 * Carries a filter subscription before and after an update, so handlers can see what changed; both
 * values are fixed at construction and read through separate properties.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;
	using Sollenix.Domain.Filters;

	[DataContract]
	public class FilterSubscriptionUpdatedEventArgs : EventArgs
	{
		/// <summary>
		/// Both fields are data members, so a serialized copy keeps the pair together.
		/// </summary>
		[DataMember]
		private readonly FilterSubscription oldFilterSubscription;

		[DataMember]
		private readonly FilterSubscription newFilterSubscription;

		/// <summary>
		/// The arguments are old, then new; the body assigns them in the other order, which does
		/// not matter because the two fields are independent.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public FilterSubscriptionUpdatedEventArgs(FilterSubscription oldFilterSubscription, FilterSubscription newFilterSubscription)
		{
			this.newFilterSubscription = newFilterSubscription;
			this.oldFilterSubscription = oldFilterSubscription;
		}

		public FilterSubscription OldFilterSubscription
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.oldFilterSubscription;
			}
		}

		public FilterSubscription NewFilterSubscription
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.newFilterSubscription;
			}
		}
	}
}
