/*
 * Tells UI clients that a filtered application is being enabled, carrying the name of that
 * application.
 */
namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceFilteredApplicationEnabledMessage : ServiceToUIMessage
    {
        public ServiceFilteredApplicationEnabledMessage(string filteredApplicationName)
        {
            // The name is set only here, because the setter is private; null is not checked.
            this.FilteredApplicationName = filteredApplicationName;
        }

        /// <summary>
        /// Имя включаемого фильтрованного приложения
        /// </summary>
        [DataMember]
        public string FilteredApplicationName { get; private set; }
    }
}
