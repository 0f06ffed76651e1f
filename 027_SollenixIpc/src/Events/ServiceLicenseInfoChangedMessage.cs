using Sollenix.Global.Model.License;
using Sollenix.Ipc.Events.SciterMappingReferredEvents;
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    /// <summary>Сообщение об обновлении лицензии</summary>
    [DataContract]
    public class ServiceLicenseInfoChangedMessage : SciterMapMessage<ServiceLicenseInfoChangedMessage>
    {
        /// <summary>Gets the new license info.</summary>
        [DataMember]
        public LicenseInfo NewLicenseInfo { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceLicenseInfoChangedMessage"/> class.
        /// </summary>
        /// <param name="newLicenseInfo">The new license info.</param>
        public ServiceLicenseInfoChangedMessage(LicenseInfo newLicenseInfo)
        {
            // Stored as given; a null license info is kept and serialized as null, so subscribers
            // must allow for it.
            this.NewLicenseInfo = newLicenseInfo;
        }
    }
}
