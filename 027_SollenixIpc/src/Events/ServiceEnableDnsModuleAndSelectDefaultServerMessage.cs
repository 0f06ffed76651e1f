/*
 * Asks UI clients to enable the DNS module and select a default server, given by name and server
 * type.
 */
namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    using Global.Model.Enums;

    [DataContract]
    public class ServiceEnableDnsModuleAndSelectDefaultServerMessage : ServiceToUIMessage
    {
        [DataMember]
        public string ServerName { get; private set; }

        [DataMember]
        public DnsServerType ServerType { get; private set; }

        /// <summary>
        /// Both values are set only here because their setters are private; they travel as data
        /// members.
        /// </summary>
        public ServiceEnableDnsModuleAndSelectDefaultServerMessage(string serverName, DnsServerType serverType)
            : base()
        {
            this.ServerName = serverName;
            this.ServerType = serverType;
        }
    }
}
