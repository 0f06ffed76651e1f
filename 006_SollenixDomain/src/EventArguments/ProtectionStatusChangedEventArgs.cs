using System;
using System.Runtime.Serialization;
using Sollenix.Domain.State;

namespace Sollenix.Domain.EventArguments
{
	/// <summary>
	/// Event arguments for the <see cref="IService.ProtectionStatusChanged"/> event.
	/// </summary>
	[DataContract]
    public class ProtectionStatusChangedEventArgs : EventArgs
	{
		/// <summary>
		/// New protection state.
		/// </summary>
		[DataMember]
        private readonly ProtectionState _state;

		/// <summary>
        /// Old protection state.
		/// </summary>
		[DataMember]
        private readonly ProtectionState _oldState;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProtectionStatusChangedEventArgs"/> class.
		/// </summary>
		/// <param name="state">Protection state.</param>
		/// <param name="oldState">Old protection state.</param>
		public ProtectionStatusChangedEventArgs(ProtectionState state, ProtectionState oldState)
		{
            // The constructor takes the new state first and the old state second, the reverse of
            // the field order above, so swapping arguments silently inverts the change.
            _state = state;
            _oldState = oldState;
		}

		/// <summary>
		/// Gets the <see cref="ProtectionState"/> value.
		/// </summary>
		/// <value>The new protection state.</value>
		public ProtectionState ProtectionState
		{
            get { return _state; }
		}

		/// <summary>
		/// Gets the old <see cref="ProtectionState"/> value..
		/// </summary>
		/// <value>The old protection state.</value>
		public ProtectionState OldState
		{
            get { return _oldState; }
		}
	}
}
