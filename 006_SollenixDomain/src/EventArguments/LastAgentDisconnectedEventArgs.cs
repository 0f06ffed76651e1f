using System;

namespace Sollenix.Domain.EventArguments
{
    /// <summary>
    /// Last agent disconnected event args
    /// </summary>
    public class LastAgentDisconnectedEventArgs: EventArgs
    {
    }
}
