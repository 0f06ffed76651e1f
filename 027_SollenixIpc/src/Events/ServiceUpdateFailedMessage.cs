using System.Runtime.Serialization;
using SolleNix.Utils.Ipc.Events;

namespace Sollenix.Ipc.Events
{
    /// <summary>
    /// Represents message about update fail
    /// </summary>
    [DataContract]
    public class ServiceUpdateFailedMessage : ServiceMessage
    {
        #region Constructors
        ///<summary>
        /// Creates new instance of <see cref="ServiceUpdateFailedMessage"/>
        ///</summary>
        public ServiceUpdateFailedMessage(string updateVersion)
        {
            // The version is stored unchecked, so null or empty values pass through. The private
            // setter still serializes because of DataMember, and deserialization fills it without
            // calling this constructor.
            UpdateVersion = updateVersion;
        }
        #endregion

        #region Messages fields

        /// <summary>
        /// New version of App, that has be to loaded and installed 
        /// </summary>
        [DataMember]
        public string UpdateVersion { get; private set; }
        #endregion
    }
}
