using System;
using System.Runtime.Serialization;
using Sollenix.Domain.Settings;

namespace Sollenix.Domain.EventArguments
{
	/// <summary>
	/// Event arguments for the <see cref="IService.NetworkConfigurationUpdated"/> event.
	/// </summary>
	[DataContract]
    public class NetworkConfigurationUpdatedEventArgs : EventArgs
	{
        /// <summary>
        /// Old network configuration.
        /// </summary>
		[DataMember]
        private readonly NetworkConfiguration _oldConfiguration;

		/// <summary>
        /// New network configuration.
		/// </summary>
		[DataMember]
        private readonly NetworkConfiguration _newConfiguration;

		/// <summary>
		/// Initializes a new instance of the <see cref="NetworkConfigurationUpdatedEventArgs"/> class.
		/// </summary>
		/// <param name="oldConfiguration">The old configuration.</param>
		/// <param name="newConfiguration">The new configuration.</param>
		public NetworkConfigurationUpdatedEventArgs(NetworkConfiguration oldConfiguration, NetworkConfiguration newConfiguration)
		{
            // Both references are stored as passed, with no null check, so either side may be null
            // and handlers must allow for that.
            _oldConfiguration = oldConfiguration;
            _newConfiguration = newConfiguration;
		}

		/// <summary>
		/// Gets the <see cref="NetworkConfiguration"/> value.
		/// </summary>
		/// <value><see cref="NetworkConfiguration"/>.</value>
		public NetworkConfiguration Old
		{
            get { return _oldConfiguration; }
		}

		/// <summary>
		/// Gets the new <see cref="NetworkConfiguration"/> value.
		/// </summary>
		/// <value>The new network configuration.</value>
		public NetworkConfiguration New
		{
            get { return _newConfiguration; }
		}
	}
}
