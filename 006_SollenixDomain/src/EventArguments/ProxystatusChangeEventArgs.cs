/*
 * Internal data-contract event arguments without members, visible within their assembly.
 */
namespace Sollenix.Domain.EventArguments
{
	using System;
	using System.Runtime.Serialization;

	[DataContract]
	internal class ProxyStatusChangeEventArgs : EventArgs
	{

	}

}
