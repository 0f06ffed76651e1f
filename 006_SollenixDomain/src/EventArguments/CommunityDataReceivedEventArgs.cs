/*
 * Event arguments holding received community data as a single string.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;


	public class CommunityDataReceivedEventArgs : EventArgs
	{
		public string CommunityData
		{
			get;
			set;
		}
	}
}
