using System.Collections.Generic;
using System.ServiceModel;
using SolleNix.Utils.Ipc;
using SolleNix.Utils.Ipc.Events;

namespace Sollenix.Ipc.Contract
{
    /// <summary>
    /// Connection operations every service client uses: it connects, polls its queued service
    /// messages and disconnects.
    /// </summary>
    [NetDataContractFormat]
    [ServiceContract]
    public interface ICommunicationApi
    {
        /// <summary>Registers the calling client (its id travels in the ClientId header)</summary>
        [OperationContract]
        void Connect(ClientIdentity clientIdentity);

        /// <summary>Unregisters the calling client</summary>
        [OperationContract]
        void Disconnect(bool isWantStopFiltering, bool leaveServiceRunning);

        /// <summary>Returns the messages the service queued for the calling client</summary>
        [OperationContract]
        List<ServiceMessage> GetApplicationMessages();
    }
}
