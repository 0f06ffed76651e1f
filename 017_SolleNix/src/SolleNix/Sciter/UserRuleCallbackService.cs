/*
 * Forwards filter-rule and filter-editor events to the Sciter UI. The constructor subscribes to
 * two hub messages. For ServiceFilterRuleChangedMessage, the subscription type is turned into a
 * UserRulesViewStateChangedType through Get. For FilterEditorStatusChangedMessage, the IsOpened
 * flag is wrapped in a BoolValue. Each result goes through the mediator under a callback name
 * built from this type's name and a method name constant, and Dispose releases both tokens.
 */
using System;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Ipc.Events;
using static Sollenix.UI.ClientServiceLocator;
using Sollenix.UI.Events;
using TinyMessenger;

namespace SolleNix.Sciter
{
    public class UserRuleCallbackService : BaseCallbackService, IUserRuleCallbackService, IDisposable
    {
        /// <summary>
        /// One token per hub subscription; both are disposed in UnsubscribeFromEvents.
        /// </summary>
        private TinyMessageSubscriptionToken m_ServiceFilterRuleChangedMessageToken;
        private TinyMessageSubscriptionToken m_FilterEditorStatusChangedMessageToken;

        private ITinyMessengerHub m_Hub;

        private readonly string m_CurrentTypeName;

        private void ResolveServices()
        {
            m_Hub = IoC.Resolve<ITinyMessengerHub>();
        }

        private void SubscribeToEvents()
        {
            m_ServiceFilterRuleChangedMessageToken = m_Hub.Subscribe<ServiceFilterRuleChangedMessage>(OnServiceFilterRulesChangedMessage);
            m_FilterEditorStatusChangedMessageToken = m_Hub.Subscribe<FilterEditorStatusChangedMessage>(OnFilterEditorStatusChangedMessage);
        }

        private void OnServiceFilterRulesChangedMessage(ServiceFilterRuleChangedMessage msg)
        {
            // Carries the subscription type of the changed rules to the UI, converted through
            // UserRulesViewStateChangedType.Get.
            OnUserRuleViewStateChanged(UserRulesViewStateChangedType.Get(msg.FilterSubscriptionType));
        }

        private void OnFilterEditorStatusChangedMessage(FilterEditorStatusChangedMessage msg)
        {
            // The editor's IsOpened flag is copied into a BoolValue, the wrapper type the UI
            // callback takes.
            OnPlatformRuleEditorStateChanged(new BoolValue {Value = msg.IsOpened});
        }

        private void UnsubscribeFromEvents()
        {
            // Each token is disposed independently, and the null-conditional skips any token that
            // was never assigned.
            m_ServiceFilterRuleChangedMessageToken?.Dispose();
            m_FilterEditorStatusChangedMessageToken?.Dispose();
        }

        public UserRuleCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            m_CurrentTypeName = GetType().Name ?? throw new InvalidOperationException();
            ResolveServices();
            // Must follow ResolveServices, because both subscriptions use m_Hub.
            SubscribeToEvents();
        }

        /// <inheritdoc />
        public EmptyValue OnUserRuleViewStateChanged(UserRulesViewStateChangedType obj)
        {
            const string methodName = MethodsNames.OnUserRuleViewStateChanged;
            var callback = m_CurrentTypeName + methodName;
            Mediator.CallSciterMethod(callback, obj);
            return new EmptyValue();
        }

        public EmptyValue OnPlatformRuleEditorStateChanged(BoolValue obj)
        {
            // Sends the editor open flag under the platform-rule-editor callback name; the scheme
            // is the same as the view-state callback above.
            const string methodName = MethodsNames.OnPlatformRuleEditorStateChanged;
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
