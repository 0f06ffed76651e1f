using System.Runtime.Serialization;
using System.Security.Principal;
using TinyMessenger;

namespace SolleNix.Utils.Ipc.Events
{
    /// <summary>
    /// The message published by background service to its clients
    /// </summary>
    [DataContract]
    public abstract class ServiceMessage : ITinyMessage
    {
        /// <summary>
        /// Protected so only concrete message types such as ServiceStoppedMessage are created.
        /// </summary>
        protected ServiceMessage()
        {
        }

        /// <summary>
        /// Carries no DataMember attribute, so it is not serialized and arrives empty on the
        /// receiving side.
        /// </summary>
        public string TargetClientTypeName { get; set; }

        [DataMember]
        public string SenderId { get; set; }

        /// <summary>
        /// Exposes SenderId as the sender object TinyMessenger expects; excluded from serialization
        /// because it only mirrors SenderId.
        /// </summary>
        [IgnoreDataMember]
        public object Sender { get { return SenderId; } }
    }
}
