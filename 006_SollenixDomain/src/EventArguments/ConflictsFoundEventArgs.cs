/*
 * Delivers the result of an application conflict check to handlers when conflicts are found, as an
 * AppConflictCheck held in a read-only field.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;
	using Sollenix.Domain.Settings;

	[DataContract]
	public class ConflictsFoundEventArgs : EventArgs
	{
		/// <summary>
		/// This field is part of the data contract; the constructor stores whatever it is given,
		/// with no null check.
		/// </summary>
		[DataMember] private readonly AppConflictCheck appConflictCheck;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ConflictsFoundEventArgs(AppConflictCheck appConflictCheck)
		{
			this.appConflictCheck = appConflictCheck;
		}

		public AppConflictCheck AppConflictCheck
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.appConflictCheck;
			}
		}
	}
}
