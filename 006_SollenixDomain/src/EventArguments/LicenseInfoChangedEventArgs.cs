/*
 * Signals that license information changed; it carries no data, so handlers must fetch the details
 * themselves.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;

	[DataContract]
	public class LicenseInfoChangedEventArgs : EventArgs
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LicenseInfoChangedEventArgs()
		{
		}
	}
}
