/*
 * Carries the version of an ad filter rule before a change and the version after it, so handlers
 * can compare the two.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;
	using Sollenix.Domain.Filters;

	[DataContract]
	public class FilterRuleChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Both rule fields are data members, so the pair survives a serialization round trip.
		/// </summary>
		[DataMember]
		private readonly AdFilterRule newRule;

		[DataMember]
		private readonly AdFilterRule oldRule;

		/// <summary>
		/// The parameters come old first, then new; swapping them at a call site would silently
		/// reverse what handlers see as before and after.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public FilterRuleChangedEventArgs(AdFilterRule oldRule, AdFilterRule newRule)
		{
			this.oldRule = oldRule;
			this.newRule = newRule;
		}

		public AdFilterRule NewRule
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.newRule;
			}
		}

		public AdFilterRule OldRule
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.oldRule;
			}
		}
	}
}
