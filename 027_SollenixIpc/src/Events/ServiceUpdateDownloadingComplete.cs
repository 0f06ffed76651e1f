/*
 * Reports whether an update download succeeded, using one flag that is fixed when the message is
 * built.
 */
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    [DataContract]
    public class ServiceUpdateDownloadingComplete : ServiceMessage
    {
        /// <summary>
        /// The field itself is serialized, and DataMember sets no Name, so renaming this field
        /// changes the serialized member name.
        /// </summary>
        [DataMember]
        private readonly bool m_IsDownloadingSuccess;

        public ServiceUpdateDownloadingComplete(bool isDownloadingSuccess)
        {
            m_IsDownloadingSuccess = isDownloadingSuccess;
        }

        public bool IsDownloadingSuccess
        {
            get { return m_IsDownloadingSuccess; }
        }
    }
}
