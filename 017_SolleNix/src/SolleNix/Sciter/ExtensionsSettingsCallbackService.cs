/*
 * Pushes two separate feeds to the Sciter UI: the extensions settings object and the list of
 * client extensions. Reloads of the mapping service feed the first feed. Userscript-change
 * messages from the hub and changes of the client extension service's Extensions property feed the
 * second. Each feed has its own throttle key, so activity on one does not share a key with the
 * other. Each throttled action reads the current state when it runs rather than using event data,
 * and Dispose reverses the three subscriptions.
 */
using System;
using System.ComponentModel;
using Sollenix.Ipc.Events;
using Sollenix.UI;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using Sollenix.UI.Sciter;
using Sollenix.UI.Service;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Threading;
using TinyMessenger;

namespace SolleNix.Sciter
{
    public class ExtensionsSettingsCallbackService : BaseCallbackService, IExtensionsSettingsCallbackService, IDisposable
    {
        private IClientExtensionService m_ClientExtensionsService;

        private ITinyMessengerHub m_Hub;

        private TinyMessageSubscriptionToken m_ServiceUserscriptsChangedMessageToken;

        private Sollenix.UI.SciterMapping.SciterModelMappingServices.IMappingService<ExtensionsSettings> m_ExtensionsMappingService;

        private static readonly string ON_EXTENSIONS_SETTINGS_UPDATED_THROTTLE_KEY = "OnExtensionsSettingsUpdated";
        private static readonly string ON_EXTENSIONS_UPDATED_THROTTLE_KEY = "OnExtensionsUpdated";
        private static readonly TimeSpan THROTTLE_DELAY = TimeSpan.FromMilliseconds(200);

        private readonly string m_CurrentTypeName;

        private void ResolveServices()
        {
            m_ClientExtensionsService = ClientServiceLocator.IoC.Resolve<IClientExtensionService>();

            m_Hub = ClientServiceLocator.IoC.Resolve<ITinyMessengerHub>();

            m_ExtensionsMappingService = ClientServiceLocator.IoC.Resolve<Sollenix.UI.SciterMapping.SciterModelMappingServices.IMappingService<ExtensionsSettings>>();
        }

        private void SubscribeToEvents()
        {
            // The method group binds to the private OnExtensionsUpdated(ITinyMessage) overload,
            // since the public one takes Extensions and cannot accept a message.
            m_ServiceUserscriptsChangedMessageToken = m_Hub.Subscribe<ServiceUserscriptsChangedMessage>(OnExtensionsUpdated);
            m_ExtensionsMappingService.Reloaded += OnExtensionsSettingsUpdatedInner;
            m_ClientExtensionsService.PropertyChanged += OnExtensionsChanged;
        }

        private void OnExtensionsUpdated(ITinyMessage _)
        {
            OnExtensionsUpdatedInner();
        }

        /// <summary>
        /// The extensionsSettings argument is ignored. GetValue() inside the action supplies the
        /// value that is current when the action runs.
        /// </summary>
        private void OnExtensionsSettingsUpdatedInner(object sender, ExtensionsSettings extensionsSettings)
        {
            ThrottleEvent.Throttle(ON_EXTENSIONS_SETTINGS_UPDATED_THROTTLE_KEY,
                () =>
                {
                    var obj = m_ExtensionsMappingService.GetValue();
                    OnExtensionsSettingsUpdated(obj);
                }, THROTTLE_DELAY);
        }

        private void OnExtensionsChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof yields "Extensions", so only a change of that property triggers a refresh.
            // Any other property name returns early.
            if(e.PropertyName != nameof(m_ClientExtensionsService.Extensions))
            {
                return;
            }

            OnExtensionsUpdatedInner();
        }

        private void OnExtensionsUpdatedInner()
        {
            ThrottleEvent.Throttle(ON_EXTENSIONS_UPDATED_THROTTLE_KEY,
                () =>
                {
                    // A new protobuf container is built on every run, and MapToSciter fills it
                    // from the client's current extension list. The UI therefore receives the
                    // whole list each time.
                    var protobufExtensions = new Extensions();
                    SciterConversionHelper.MapToSciter(m_ClientExtensionsService.Extensions,
                        protobufExtensions.Extensions_);

                    // Overload resolution picks the public OnExtensionsUpdated(Extensions), which
                    // forwards the container to the mediator.
                    OnExtensionsUpdated(protobufExtensions);
                }, THROTTLE_DELAY);
        }

        private void UnsubscribeFromEvents()
        {
            m_ServiceUserscriptsChangedMessageToken?.Dispose();
            m_ExtensionsMappingService.Reloaded -= OnExtensionsSettingsUpdatedInner;
            m_ClientExtensionsService.PropertyChanged -= OnExtensionsChanged;
        }

        public ExtensionsSettingsCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            // Services are resolved before subscribing because the subscribe step dereferences all
            // three fields.
            m_CurrentTypeName = GetType().Name ?? "Unknown";

            ResolveServices();
            SubscribeToEvents();
        }

        public EmptyValue OnExtensionsSettingsUpdated(ExtensionsSettings obj)
        {
            var method = m_CurrentTypeName + "OnExtensionsSettingsUpdated";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        public EmptyValue OnExtensionsUpdated(Extensions obj)
        {
            var method = m_CurrentTypeName + "OnExtensionsUpdated";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }
    }
}
