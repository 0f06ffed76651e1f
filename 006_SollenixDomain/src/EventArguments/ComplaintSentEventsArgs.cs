/*
 * Event arguments carrying the details of a sent complaint as public string fields.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;

	public class ComplaintSentEventsArgs : EventArgs
	{
		public string Url;
		public string ComplaintType;
		public string UserAgent;
		public string Comment;
		public string Selector;
	}
}
