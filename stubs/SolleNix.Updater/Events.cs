// Stand-in for SolleNix.Updater (the maker's updater library): the update messages the service passes on to
// its clients.
using System.Runtime.Serialization;
using SolleNix.Utils.Ipc.Events;

namespace SolleNix.Updater.Events
{
    [DataContract]
    public class ServiceUpdateStateChangedMessage : ServiceMessage
    {
        public ServiceUpdateStateChangedMessage(UpdateState state)
        {
            State = state;
        }

        [DataMember]
        public UpdateState State { get; set; }
    }

    [DataContract]
    public class ServiceUpdateDownloadingCompletedMessage : ServiceMessage
    {
        public ServiceUpdateDownloadingCompletedMessage(bool isDownloadingSuccess)
        {
            IsDownloadingSuccess = isDownloadingSuccess;
        }

        [DataMember]
        public bool IsDownloadingSuccess { get; set; }
    }

    [DataContract]
    public class ServiceUpdateDownloadingProgressChangedMessage : ServiceMessage
    {
        public ServiceUpdateDownloadingProgressChangedMessage(int percent)
        {
            Percent = percent;
        }

        [DataMember]
        public int Percent { get; set; }
    }
}
