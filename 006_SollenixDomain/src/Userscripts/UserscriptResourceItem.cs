/*
 * Holds one userscript resource's name, URL and content as a data contract, so that it can be
 * serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Sollenix.Domain.Userscripts
{
	[Serializable]
	[DataContract]
	public class UserscriptResourceItem
	{
		[DataMember]
		public string ResourceName { get; set; }

		[DataMember]
		public string ResourceUrl { get; set; }

		[DataMember]
		public string Content { get; set; }

		/// <summary>
		/// All three values start null until they are set.
		/// </summary>
		public UserscriptResourceItem()
		{
			ResourceName = null;
			ResourceUrl = null;
			Content = null;
		}
	}
}
