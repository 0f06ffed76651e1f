/*
 * Signals that an update failed. It carries no data about the error.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;

	[DataContract]
	public class UpdateErrorEventArgs: EventArgs
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public UpdateErrorEventArgs()
		{
		}
	}
}
