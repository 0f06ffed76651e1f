/*
 * Passes an AntiphishingFilter from the code that updates it to event handlers, through a
 * read-only property.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;
	using Sollenix.Domain.Safebrowsing;

	[DataContract]
	public class AntiphishingFilterUpdatedEventArgs : EventArgs
	{
		/// <summary>
		/// This is the only state of the class, and it is part of the data contract; the
		/// constructor stores the argument without checking it.
		/// </summary>
		[DataMember] private readonly AntiphishingFilter filter;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AntiphishingFilterUpdatedEventArgs(AntiphishingFilter filter)
		{
			this.filter = filter;
		}

		public AntiphishingFilter AntiphishingFilter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.filter;
			}
		}
	}
}
