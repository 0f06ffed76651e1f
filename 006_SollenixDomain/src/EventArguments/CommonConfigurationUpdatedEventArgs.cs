/*
 * Carries a new CommonConfiguration to event handlers; the constructor stores the value once, and
 * the Configuration property returns it unchanged.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;
	using Sollenix.Domain.Settings;

	[DataContract]
	public class CommonConfigurationUpdatedEventArgs : EventArgs
	{
		/// <summary>
		/// As a data member, this private readonly field is serialized with the event arguments, so
		/// the configuration survives a serialization round trip.
		/// </summary>
		[DataMember]
		private readonly CommonConfiguration configuration;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CommonConfigurationUpdatedEventArgs(CommonConfiguration newConfiguration)
		{
			this.configuration = newConfiguration;
		}

		public CommonConfiguration Configuration
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.configuration;
			}
		}
	}
}
