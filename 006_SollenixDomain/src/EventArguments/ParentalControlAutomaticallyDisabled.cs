using System;
using System.Runtime.Serialization;

namespace Sollenix.Domain.EventArguments
{
    /// <summary>
    /// This event is invoked when parental control is disabled automatically
    /// </summary>
	[DataContract]
    public class ParentalControlAutomaticallyDisabled : EventArgs
    {
	}
}
