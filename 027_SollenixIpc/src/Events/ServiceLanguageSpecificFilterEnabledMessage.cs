using Sollenix.Commons.Model.AdBlocker;
using SolleNix.Utils.Ipc.Events;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    /// <summary>Сообщение об обнаружении языка сайта</summary>
    [DataContract]
    public class ServiceLanguageSpecificFilterEnabledMessage : ServiceMessage
    {
        /// <summary>Gets or sets DetectedFilterSubscriptions.</summary>
        [DataMember]
        public List<FilterSubscription> DetectedFilterSubscriptions { set; get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceLanguageSpecificFilterEnabledMessage"/> class.
        /// </summary>
        public ServiceLanguageSpecificFilterEnabledMessage(List<FilterSubscription> detectedFilterSubscriptions)
        {
            // The list is stored as given, not copied, and may be null or empty; later changes to
            // the caller's list show up in the message until it is serialized.
            this.DetectedFilterSubscriptions = detectedFilterSubscriptions;
        }

    }
}
