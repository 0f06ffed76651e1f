/*
 * Holds a queue of pending event arguments and the time of last activity.
 */
namespace Sollenix.Domain
{
	using System;
	using System.Collections.Generic;
	
	
	public class AgentInfo
	{
		
		public Queue<System.EventArgs> Events
		{
			get;
			set;
		}
		
		public System.DateTime LastActivity
		{
			get;
			set;
		}
	}
}
