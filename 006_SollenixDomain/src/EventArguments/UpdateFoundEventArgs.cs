using System;
using System.Runtime.Serialization;
using Sollenix.Domain.State;

namespace Sollenix.Domain.EventArguments
{
	/// <summary>
	/// Event arguments for the <see cref="IUpdateService.UpdateFound"/> event.
	/// </summary>
	[DataContract]
    public class UpdateFoundEventArgs : EventArgs
	{
		/// <summary>
		/// The update information.
		/// </summary>
		[DataMember]
		private readonly UpdateInfo _updateInfo;

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateFoundEventArgs" /> class.
		/// </summary>
		/// <param name="updateInfo">Updates Information.</param>
		public UpdateFoundEventArgs(UpdateInfo updateInfo)
		{
			// Stored as passed without a null check, so handlers should not assume update details
			// are present.
			_updateInfo = updateInfo;
		}

		/// <summary>
		/// Gets update information.
		/// </summary>
		/// <value>The update information.</value>
		public UpdateInfo UpdateInfo
		{
			get { return _updateInfo; }
		}
	}
}
