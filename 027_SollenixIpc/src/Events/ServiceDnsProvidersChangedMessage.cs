using System.Runtime.Serialization;
using SolleNix.Utils.Ipc.Events;

namespace Sollenix.Ipc.Events
{
    /// <summary>
    /// Represents message about DNS providers change
    /// </summary>
    [DataContract]
    public class ServiceDnsProvidersChangedMessage : ServiceMessage
    {
        #region Constructors
        /// <summary>
        /// Creates new instance of <see cref="ServiceDnsProvidersChangedMessage"/>
        /// </summary>
        public ServiceDnsProvidersChangedMessage()
        {
            // The sender id is cleared when this message is built locally. DataContract
            // deserialization skips constructors, so received copies keep whatever sender id came
            // over the wire.
            SenderId = null;
        }
        #endregion
    }
}
