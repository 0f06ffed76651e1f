/*
 * Forwards protection state changes to the Sciter UI. The constructor resolves the reloadable
 * ProtectionStateResult storage and attaches a handler to its Reloaded event. Each reload is
 * logged and then passed unchanged to OnProtectionStateUpdated, which calls the UI method named by
 * this type's name followed by the method name constant. No throttling is applied, so each reload
 * produces one call. Dispose removes the handler.
 */
using System;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using static Sollenix.UI.ClientServiceLocator;
using Sollenix.UI.SciterMapping.SourceModelStorage;

namespace SolleNix.Sciter
{
    public class ProtectionStateCallbackService : BaseCallbackService, IProtectionStateCallbackService, IDisposable
    {
        private IReloadableStorage<ProtectionStateResult> m_ProtectionStateResultStorage;

        private readonly string m_CurrentTypeName;

        private void ResolveServices()
        {
            m_ProtectionStateResultStorage = IoC.Resolve<IReloadableStorage<ProtectionStateResult>>();
        }

        private void SubscribeToEvents()
        {
            m_ProtectionStateResultStorage.Reloaded += OnProtectionStateResultUpdatedInner;
        }

        private void OnProtectionStateResultUpdatedInner(object sender, ProtectionStateResult protectionStateResult)
        {
            // Logs the reloaded state under the class and handler name before it is forwarded.
            Logger.Info(nameof(ProtectionStateCallbackService) + "." + nameof(OnProtectionStateResultUpdatedInner), protectionStateResult);
            OnProtectionStateUpdated(protectionStateResult);
        }
        
        private void UnsubscribeFromEvents()
        {
            m_ProtectionStateResultStorage.Reloaded -= OnProtectionStateResultUpdatedInner;
        }

        public ProtectionStateCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            m_CurrentTypeName = GetType().Name ?? throw new InvalidOperationException();
            ResolveServices();
            // Must follow ResolveServices, because the storage field is dereferenced here.
            SubscribeToEvents();
        }

        /// <summary>
        /// Method is invoked when protection state was updated. Returns <see cref="T:SolleNix.Sciter.Types.EmptyValue" />.
        /// </summary>
        /// <param name="obj">Parameters of the method.</param>
        /// <returns>Value of <see cref="T:SolleNix.Sciter.Types.EmptyValue" />.</returns>
        public EmptyValue OnProtectionStateUpdated(ProtectionStateResult obj)
        {
            const string methodName = MethodsNames.OnProtectionStateUpdated;
            // For example, the callback is "ProtectionStateCallbackService" followed by the
            // OnProtectionStateUpdated constant.
            var callback = m_CurrentTypeName + methodName;
            Mediator.CallSciterMethod(callback, obj);
            return new EmptyValue();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }
    }
}
