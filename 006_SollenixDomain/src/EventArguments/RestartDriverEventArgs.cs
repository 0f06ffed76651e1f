/*
 * Data-contract event arguments with no members, so the event carries no data.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Runtime.Serialization;

	[DataContract]
	public class RestartDriverEventArgs : EventArgs
	{

	}
}
