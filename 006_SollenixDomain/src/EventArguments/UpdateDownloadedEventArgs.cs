using System;
using System.Runtime.Serialization;

namespace Sollenix.Domain.EventArguments
{
	/// <summary>
	/// Event arguments for the <see cref="IUpdateService.UpdateDonwloaded"/> event.
	/// </summary>
    [DataContract]
    public class UpdateDownloadedEventArgs : EventArgs
    {
    }
}
