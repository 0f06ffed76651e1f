/*
 * Reports a failed upgrade to clients, carrying the version string that could not be installed.
 */
namespace Sollenix.Ipc.Events
{
    using SolleNix.Utils.Ipc.Events;
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceUpgradeFailedMessage : ServiceMessage
    {
        public ServiceUpgradeFailedMessage(string updateVersion)
        {
            // The version is stored as given, and only this constructor assigns it.
            this.UpdateVersion = updateVersion;
        }

        /// <summary>
        /// Версия приложения, которую не получилось обновить
        /// </summary>
        [DataMember]
        public string UpdateVersion { get; private set; }
    }
}
