/*
 * Event arguments with no members; the event itself is the whole message.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	public class FilteringMustStopEventArgs : EventArgs
	{

	}
}
