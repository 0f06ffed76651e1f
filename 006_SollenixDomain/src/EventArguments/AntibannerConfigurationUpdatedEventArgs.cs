/*
 * Carries a new AntibannerConfiguration to event handlers; the value is set once in the
 * constructor and can only be read afterwards.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;
	using Sollenix.Domain.Settings;

	[DataContract]
	public class AntibannerConfigurationUpdatedEventArgs: EventArgs
	{
		/// <summary>
		/// Private and readonly, but marked as a data member, so a data contract serializer still
		/// writes it and can restore it.
		/// </summary>
		[DataMember] private readonly AntibannerConfiguration configuration;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AntibannerConfigurationUpdatedEventArgs(AntibannerConfiguration newConfiguration)
		{
			this.configuration = newConfiguration;
		}

		public AntibannerConfiguration Configuration
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.configuration;
			}
		}
	}
}
