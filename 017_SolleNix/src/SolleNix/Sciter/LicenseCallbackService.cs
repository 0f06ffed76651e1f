/*
 * Keeps the Sciter UI informed about licensing and sign-in. It listens for property changes on the
 * client license service and for four hub messages: auth state changed, license expiring, license
 * expired and sales screen required. License events all lead to the private OnLicenseUpdated,
 * which converts the current license through FastThreadPool and sends it. Auth changes send the
 * current UserAuthState directly, and the sales-screen message sends an empty signal. Dispose
 * detaches the property handler and disposes each hub token.
 */
using System;
using Sollenix.UI;
using Sollenix.UI.Events;
using Sollenix.UI.Service;
using Sollenix.UI.Sciter;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Threading;
using TinyMessenger;

namespace SolleNix.Sciter
{
    public class LicenseCallbackService : BaseCallbackService, ILicenseCallbackService, IDisposable
    {
        private ITinyMessengerHub m_Hub;

        private IClientAuthenticationStateService m_ClientAuthenticationStateService;

        private TinyMessageSubscriptionToken m_ClientUserAuthStateChangedToken;

        private IClientLicenseService m_ClientLicenseService;

        private TinyMessageSubscriptionToken m_ClientLicenseExpiringMessageToken;

        private TinyMessageSubscriptionToken m_ClientLicenseExpiredMessageToken;

        private TinyMessageSubscriptionToken m_SalesScreenRequiredMessageToken;

        private readonly string m_CurrentTypeName;

        private void ResolveServices()
        {
            m_ClientLicenseService = ClientServiceLocator.IoC.Resolve<IClientLicenseService>();
            m_ClientAuthenticationStateService = ClientServiceLocator.IoC.Resolve<IClientAuthenticationStateService>();
            m_Hub = ClientServiceLocator.IoC.Resolve<ITinyMessengerHub>();
        }

        private void SubscribeToEvents()
        {
            // Any property change, whatever its name, triggers a full license refresh.
            m_ClientLicenseService.PropertyChanged += OnClientLicenseServicePropertyChanged;

            m_ClientUserAuthStateChangedToken = m_Hub.Subscribe<ClientUserAuthStateChangedMessage>(OnAuthUpdatedInner);

            // The expiring and expired messages are ignored apart from their arrival, and both
            // trigger the same refresh.
            m_ClientLicenseExpiringMessageToken = m_Hub.Subscribe<ClientLicenseExpiringMessage>(_ => { OnLicenseUpdated(); });

            m_ClientLicenseExpiredMessageToken = m_Hub.Subscribe<ClientLicenseExpiredMessage>(_ => { OnLicenseUpdated(); });

            m_SalesScreenRequiredMessageToken = m_Hub.Subscribe<ClientSalesScreenRequiredMessage>(_ => { OnSalesScreenShowNeeded(EmptyValue.Instance); });
        }

        private void OnClientLicenseServicePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnLicenseUpdated();
        }

        private void OnLicenseUpdated()
        {
            // The conversion and the send run as a task submitted to FastThreadPool rather than
            // inside the event handler. LicenseInfo is read inside that task, so the task sends
            // the license as it stands when the task runs.
            FastThreadPool.SubmitTask(() =>
            {
                var protobufLicense = SciterConversionHelper.ConvertLicenseToSciter(m_ClientLicenseService.LicenseInfo);
                // Calls the public overload that takes a License. The parameterless private
                // overload only schedules this work.
                OnLicenseUpdated(protobufLicense);
            });
        }

        private void OnAuthUpdatedInner(ClientUserAuthStateChangedMessage _)
        {
            // Unlike license updates, this sends on the thread that delivered the message, reading
            // UserAuthState at that moment.
            OnAuthUpdated(m_ClientAuthenticationStateService.UserAuthState);
        }

        private void UnsubscribeFromEvents()
        {
            m_ClientLicenseService.PropertyChanged -= OnClientLicenseServicePropertyChanged;

            m_ClientUserAuthStateChangedToken?.Dispose();

            m_ClientLicenseExpiredMessageToken?.Dispose();
            m_ClientLicenseExpiringMessageToken?.Dispose();
            m_SalesScreenRequiredMessageToken?.Dispose();
        }

        public LicenseCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            m_CurrentTypeName = GetType().Name ?? "Unknown";

            ResolveServices();
            SubscribeToEvents();
        }

        public EmptyValue OnLicenseUpdated(License obj)
        {
            var method = m_CurrentTypeName + "OnLicenseUpdated";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        public EmptyValue OnAuthUpdated(UserAuthState obj)
        {
            var method = m_CurrentTypeName + "OnAuthUpdated";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        /// <summary>
        /// No subscription in this class leads here, so this sends only when called from outside.
        /// </summary>
        public EmptyValue OnAuthSessionFailed(OperationResult obj)
        {
            var method = m_CurrentTypeName + "OnAuthSessionFailed";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        public EmptyValue OnSalesScreenShowNeeded(EmptyValue obj)
        {
            var method = m_CurrentTypeName + "OnSalesScreenShowNeeded";
            Mediator.CallSciterMethod(method, obj);

            return new EmptyValue();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }
    }
}
