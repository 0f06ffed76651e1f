/*
 * Tells the Sciter UI when the custom tracking protection preset changes. It listens to
 * PropertyChanged on the client settings service, ignores every property except
 * TrackingProtectionSettingsCustomPreset, and queues the notification on FastThreadPool. The
 * notification carries only an EmptyValue. Services are resolved and the handler attached in the
 * constructor, and Dispose detaches it.
 */
using System;
using System.ComponentModel;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Threading;
using static Sollenix.UI.ClientServiceLocator;
using Sollenix.UI.Service;

namespace SolleNix.Sciter
{
    public class TrackingProtectionSettingsCallbackService : BaseCallbackService, ITrackingProtectionSettingsCallbackService, IDisposable
    {
        private ITrackingProtectionSettingsService m_TrackingProtectionService;

        /// <summary>
        /// Only its PropertyChanged event and the nameof target of the property filter are used
        /// here.
        /// </summary>
        private IClientSettingsService m_ClientSettingsService;

        private readonly string m_CurrentTypeName;

        private void ResolveServices()
        {
            m_TrackingProtectionService = IoC.Resolve<ITrackingProtectionSettingsService>();
            m_ClientSettingsService = IoC.Resolve<IClientSettingsService>();
        }
        
        private void SubscribeToEvents()
        {
            m_ClientSettingsService.PropertyChanged += OnClientSettingsServicePropertyChanged;
        }

        private void OnClientSettingsServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other client settings changes are ignored; only the custom tracking protection property
            // triggers a notification.
            if (e.PropertyName != nameof(m_ClientSettingsService.TrackingProtectionSettingsCustomPreset))
            {
                return;
            }

            // The UI call is queued instead of made inline, so the thread raising PropertyChanged
            // does not wait for the mediator call.
            FastThreadPool.SubmitTask(() =>
                OnCustomTrackingProtectionSettingsUpdated(EmptyValue.Instance));
        }

        private void UnsubscribeFromEvents()
        {
            m_ClientSettingsService.PropertyChanged -= OnClientSettingsServicePropertyChanged;
        }
        
        public TrackingProtectionSettingsCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            m_CurrentTypeName = GetType().Name ?? throw new InvalidOperationException();
            ResolveServices();
            // Must follow ResolveServices, because it subscribes to the client settings service.
            SubscribeToEvents();
        }

        /// <inheritdoc />
        public EmptyValue OnCustomTrackingProtectionSettingsUpdated(EmptyValue obj)
        {
            const string methodName = MethodsNames.OnCustomTrackingProtectionSettingsUpdated;
            var callback = m_CurrentTypeName + methodName;
            // The callback name is this type's name followed by the custom-preset constant.
            Mediator.CallSciterMethod(callback, obj);
            return new EmptyValue();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }
    }
}
