/*
 * Carries an updated AntiphishingConfiguration to event handlers; the constructor stores the value
 * once and the Configuration property only reads it back.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;
	using Sollenix.Domain.Settings;

	[DataContract]
	public class AntiphishingConfigurationUpdatedEventArgs : EventArgs
	{
		/// <summary>
		/// The data member attribute puts this private readonly field into the serialized form, so
		/// the configuration survives a serialization round trip.
		/// </summary>
		[DataMember]
		private readonly AntiphishingConfiguration configuration;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AntiphishingConfigurationUpdatedEventArgs(AntiphishingConfiguration newConfiguration)
		{
			this.configuration = newConfiguration;
		}

		public AntiphishingConfiguration Configuration
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.configuration;
			}
		}
	}
}
