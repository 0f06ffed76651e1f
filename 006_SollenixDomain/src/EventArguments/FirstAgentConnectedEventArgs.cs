using System;

namespace Sollenix.Domain.EventArguments
{
    /// <summary>
    /// First agent connected event args
    /// </summary>
    public class FirstAgentConnectedEventArgs: EventArgs
    {
    }
}
