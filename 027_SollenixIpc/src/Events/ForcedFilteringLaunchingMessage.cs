using SolleNix.Utils.Ipc.Events;
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    /// <summary>
    /// Start forced filtering  message
    /// </summary>
    [DataContract]
    public class ForcedFilteringStartMessage : ServiceMessage
    {


    }

    /// <summary>
    /// Stop forced filtering  message
    /// </summary>
    [DataContract]
    public class ForcedFilteringStopMessage : ServiceMessage
    {
        /// <summary>
        /// Gets or sets ignore all clients
        /// </summary>
        [DataMember]
        public bool IgnoreClients { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ForcedFilteringStopMessage"/> class.
        /// </summary>
        public ForcedFilteringStopMessage(bool ignoreClients = true)
        {
            // With no argument, IgnoreClients is true; a caller must pass false explicitly to keep
            // clients in account when forced filtering stops.
            this.IgnoreClients = ignoreClients;
        }
    }
}
