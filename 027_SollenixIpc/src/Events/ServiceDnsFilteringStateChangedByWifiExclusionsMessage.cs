namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    using SolleNix.Utils.Ipc.Events;

    [DataContract]
    public class ServiceDnsFilteringStateChangedByWifiExclusionsMessage : ServiceMessage
    {
        public ServiceDnsFilteringStateChangedByWifiExclusionsMessage(bool dnsWasDisabledByWifiExclusions)
        {
            this.DnsWasDisabledByWifiExclusions = dnsWasDisabledByWifiExclusions;
        }

        /// <summary>
        /// Значение true, если DNS-фильтрация была отключена
        /// при включении исключений по WiFi и false, если была включена
        /// </summary>
        [DataMember]
        public bool DnsWasDisabledByWifiExclusions { get; private set; }
    }
}
