/*
 * Signals that the set of browsers changed. It carries no data, so handlers learn only that the
 * event occurred.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;

	[DataContract]
	public class BrowsersUpdatedEventArgs : EventArgs
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public BrowsersUpdatedEventArgs()
		{
		}
	}
}
