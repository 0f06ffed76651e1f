/*
 * Reports update download progress as two doubles, bytes received and total bytes expected, each
 * held in a private field with a plain getter and setter.
 */
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    public class ServiceUpdateDownloadingProgressChanged : ServiceMessage
    {
        [DataMember]
        private double m_BytesReceived;

        [DataMember]
        private double m_TotalBytesToReceive;

        /// <summary>
        /// The setters store any value unchecked, so the total may be zero or smaller than the
        /// bytes received.
        /// </summary>
        public double BytesReceived
        {
            get { return m_BytesReceived; }
            set { m_BytesReceived = value; }
        }

        public double TotalBytesToReceive
        {
            get { return m_TotalBytesToReceive; }
            set { m_TotalBytesToReceive = value; }
        }
    }
}
