namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Message which is send to all clients when setting is changed that can break current applications compatibility.
    /// </summary>
    [DataContract]
    public class ServiceSettingsCanBreakApplicationsCompatibilityMessage : ServiceToUIMessage
    {
        public ServiceSettingsCanBreakApplicationsCompatibilityMessage() : base()
        {
            this.SenderId = null;
        }
    }
}
