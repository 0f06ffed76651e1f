namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceAccessChangedMessage : ServiceToHostMessage
    {
        public ServiceAccessChangedMessage(int processId)
        {
            this.ProcessId = processId;
        }

        /// <summary>
        /// Service will use this id in order to filter traffic for it.
        /// </summary>
        [DataMember]
        public int ProcessId { get; private set; }
    }
}
