using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    /// <summary>
    /// Represents message about internet unavailability
    /// </summary>
    [DataContract]
    public class ServiceInternetIsUnavailableMessage : ServiceToUIMessage
    {
        #region Constructors
        /// <summary>
        /// Creates new instance of <see cref="ServiceInternetIsUnavailableMessage"/>
        /// </summary>
        public ServiceInternetIsUnavailableMessage()
        {
            // The sender id is left null for locally built messages. Deserialization bypasses this
            // constructor, so a received copy's sender id comes from the wire.
            SenderId = null;
        }
        #endregion
    }
}
