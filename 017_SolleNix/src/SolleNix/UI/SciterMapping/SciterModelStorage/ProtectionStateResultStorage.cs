/*
 * Provides the protection state for the Sciter UI as a reloadable value keyed on service
 * application state changes. A reload asks the IPC client for the state and maps it to the UI
 * result. A disconnect, a client connection error or a failed reload each set the value to
 * NoConnection.
 */
using System;
using Sollenix.Commons.Mapping;
using SolleNix.Utils.Base.Logging;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Events.SciterMappingReferredEvents;
using Sollenix.Service.Models.Model.Application;
using Sollenix.UI.Events;
using Sollenix.UI.Service.Impl;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using SolleNix.Sciter.Types;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SciterModelStorage
{
    public class ProtectionStateResultStorage : ReloadableStorageBase<ProtectionStateResult, SignificantMessagePart<Ipc.Events.ServiceApplicationStateChangedMessage>>
    {
        private readonly IUiApplicationApiClient m_ApiClient;
        private readonly IMapper<ProtectionStateInfo, ProtectionStateResult> m_ProtectionStateInfoToProtectionStateResultMapper;

        public ProtectionStateResultStorage(ITinyMessengerHub hub, IUiApplicationApiClient apiClient, IMapper<ProtectionStateInfo, ProtectionStateResult> protectionStateInfoToProtectionStateResultMapper) : base(hub)
        {
            // Both connection-failure messages lead to the same NoConnection value.
            hub.Subscribe<DisconnectedMessage>(message =>
            {
                OnConnectionError();
            });

            hub.Subscribe<ClientConnectionErrorMessage>(message =>
            {
                OnConnectionError();
            });

            m_ApiClient = apiClient;

            m_ProtectionStateInfoToProtectionStateResultMapper = protectionStateInfoToProtectionStateResultMapper;
        }


        private void OnConnectionError()
        {
            // Assigns Value directly, replacing whatever state was loaded last.
            Value = new ProtectionStateResult(ProtectionState.NoConnection);
        }


        protected override void OnReloadError()
        {
            // A failed reload is treated the same as a lost connection.
            OnConnectionError();
        }


        protected override ProtectionStateResult GetValueInner()
        {
            // The service's protection info is converted to the UI result by the injected mapper.
            var result = m_ApiClient.GetProtectionState();

            return m_ProtectionStateInfoToProtectionStateResultMapper.Map(result);
        }
    }
}
