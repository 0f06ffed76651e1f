/*
 * Pushes browser-assistant settings to the Sciter UI whenever the browser configuration or the
 * extension list changes. The constructor resolves three services from the locator and then hooks
 * their change events. Every hook leads into one throttled call, which re-reads the whole settings
 * object from the settings service. It then forwards that object through the mediator under a
 * method name prefixed with the type name. Dispose detaches the same three handlers.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Sollenix.UI;
using Sollenix.UI.Events;
using Sollenix.UI.Service;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Threading;
using TinyMessenger;

namespace SolleNix.Sciter
{
    public class BrowserAssistantSettingsCallbackService : BaseCallbackService, IBrowserAssistantSettingsCallbackService, IDisposable
    {
        private IClientBrowserService m_ClientBrowserService;
        private IClientExtensionService m_ExtensionService;
        private IBrowserAssistantSettingsService m_BrowserAssistantSettingsService;
        /// <summary>
        /// Static, so every instance of this class throttles under this one key. All three event
        /// sources share it, so a burst of changes from any mix of them goes through one key rather
        /// than three.
        /// </summary>
        private static readonly string ON_BROWSER_ASSISTANT_SETTINGS_UPDATED_THROTTLE_KEY = "OnBrowserAssistantSettingsUpdated";
        private static readonly TimeSpan THROTTLE_DELAY = TimeSpan.FromMilliseconds(200);

        private readonly string m_CurrentTypeName;

        private void ResolveServices()
        {
            m_ClientBrowserService = ClientServiceLocator.IoC.Resolve<IClientBrowserService>();
            m_ExtensionService = ClientServiceLocator.IoC.Resolve<IClientExtensionService>();
            m_BrowserAssistantSettingsService = ClientServiceLocator.IoC.Resolve<IBrowserAssistantSettingsService>();
        }

        private void SubscribeToEvents()
        {
            m_ClientBrowserService.PropertyChanged += OnBrowserConfigChanged;
            m_ExtensionService.Extensions.CollectionChanged += OnExtensionsChangedInner;
            m_ExtensionService.PropertyChanged += OnExtensionServicePropertyChanged;
        }

        private void OnExtensionServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a replacement of the Extensions property matters here, and other property names
            // are ignored. Passing null event args is harmless because OnExtensionsChangedInner
            // never reads them.
            if (e.PropertyName != nameof(IClientExtensionService.Extensions))
            {
                return;
            }
            OnExtensionsChangedInner(sender, null);
        }

        private void OnExtensionsChangedInner(object sender, NotifyCollectionChangedEventArgs e)
        {
            ThrottleBrowserAssistantSettingsUpdate();
        }

        private void OnBrowserAssistantSettingsUpdatedInner()
        {
            // The event payloads are never used. The full settings are fetched fresh when the
            // throttled action runs, so the UI gets the state at that moment rather than the state
            // from the first event of a burst.
            var protobufBrowserAssistantSettings = m_BrowserAssistantSettingsService.GetBrowserAssistantSettings(EmptyValue.Instance);
            OnBrowserAssistantSettingsUpdated(protobufBrowserAssistantSettings);
        }

        private void OnBrowserConfigChanged(object sender, PropertyChangedEventArgs e)
        {
            ThrottleBrowserAssistantSettingsUpdate();
        }

        private void ThrottleBrowserAssistantSettingsUpdate()
        {
            ThrottleEvent.Throttle(ON_BROWSER_ASSISTANT_SETTINGS_UPDATED_THROTTLE_KEY,
                () =>
                {
                    OnBrowserAssistantSettingsUpdatedInner();
                }, THROTTLE_DELAY);
        }

        private void UnsubscribeFromEvents()
        {
            m_ExtensionService.Extensions.CollectionChanged -= OnExtensionsChangedInner;
            m_ClientBrowserService.PropertyChanged -= OnBrowserConfigChanged;
            m_ExtensionService.PropertyChanged -= OnExtensionServicePropertyChanged;
        }

        public BrowserAssistantSettingsCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            // GetType() returns the runtime type, so a subclass would prefix its Sciter calls with
            // its own name.
            m_CurrentTypeName = GetType().Name ?? "Unknown";

            // Services must be resolved before subscribing, because SubscribeToEvents dereferences
            // all three fields. In the reverse order it would throw a NullReferenceException.
            ResolveServices();
            SubscribeToEvents();
        }

        public EmptyValue OnBrowserAssistantSettingsUpdated(BrowserAssistantSettings obj)
        {
            // Example: the Sciter method called is
            // "BrowserAssistantSettingsCallbackServiceOnBrowserAssistantSettingsUpdated". A new
            // EmptyValue is returned on each call.
            var method = m_CurrentTypeName + "OnBrowserAssistantSettingsUpdated";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }
    }
}
