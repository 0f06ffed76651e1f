/*
 * Serializable event payload with no fields; raising it only signals a change.
 */
using System;
using System.Runtime.Serialization;

namespace Sollenix.Domain.EventArguments
{
	[DataContract]
    public class FilterRulesChangedEventArgs : EventArgs
	{
	}
}
