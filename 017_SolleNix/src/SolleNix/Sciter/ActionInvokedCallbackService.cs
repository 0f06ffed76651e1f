/*
 * Forwards three action notifications from .NET to the Sciter UI through the mediator given to the
 * base class. Each public method builds a method name from the runtime type name and the action
 * name. It passes its argument unchanged to Mediator.CallSciterMethod and returns a fresh
 * EmptyValue. ResolveServices, SubscribeToEvents and UnsubscribeFromEvents are empty here, so
 * construction and Dispose touch no other services.
 */
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
    using System;

    /// <summary>
    /// <see cref="IActionInvokedCallbackService"/>
    /// </summary>
    public class ActionInvokedCallbackService : BaseCallbackService, IActionInvokedCallbackService, IDisposable
    {
        #region Private fields

        /// <inheritdoc cref="BaseCallbackService"/>
        private readonly string m_CurrentTypeName;

        #endregion

        #region Private methods

        /// <inheritdoc cref="BaseCallbackService"/>
        private void ResolveServices()
        {
        }

        /// <inheritdoc cref="BaseCallbackService"/>
        private void SubscribeToEvents()
        {
        }

        /// <inheritdoc cref="BaseCallbackService"/>
        private void UnsubscribeFromEvents()
        {
        }
        #endregion

        #region IActionInvokedCallbackServices

        /// <summary>
        /// Constructor <see cref="ActionInvokedCallbackService"/>
        /// </summary>
        /// <param name="mediator"><see cref="ICallbackServiceMediator"/></param>
        public ActionInvokedCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            // gets current type name once, case this service will be created once
            m_CurrentTypeName = GetType().Name ?? "";
            // resolve all needed services
            ResolveServices();
            // subscribe to all events
            SubscribeToEvents();
        }

        /// <inheritdoc cref="IActionInvokedCallbackService.OnResetSettingsToDefaultInvoked"/>
        public EmptyValue OnResetSettingsToDefaultInvoked(EmptyValue obj)
        {
            // The name is the runtime type name, a dot and the action, so here it reads
            // "ActionInvokedCallbackService.OnResetSettingsToDefaultInvoked". A derived class
            // would change the prefix, because GetType() reports the actual runtime type.
            var methodName = m_CurrentTypeName + ".OnResetSettingsToDefaultInvoked";
            Mediator.CallSciterMethod(methodName, obj);

            // The result is always a new EmptyValue, not the incoming argument.
            return new EmptyValue();
        }

        /// <inheritdoc cref="IActionInvokedCallbackService.OnResetSettingsToDefaultCompleted"/>
        public EmptyValue OnResetSettingsToDefaultCompleted(EmptyValue obj)
        {
            var methodName = m_CurrentTypeName + ".OnResetSettingsToDefaultCompleted";
            Mediator.CallSciterMethod(methodName, obj);

            return new EmptyValue();
        }

        /// <inheritdoc cref="IActionInvokedCallbackService.OnExportLogsInvoked"/>
        public EmptyValue OnExportLogsInvoked(EmptyValue obj)
        {
            // Same pattern, so the name sent is
            // "ActionInvokedCallbackService.OnExportLogsInvoked".
            var methodName = m_CurrentTypeName + ".OnExportLogsInvoked";
            Mediator.CallSciterMethod(methodName, obj);

            return new EmptyValue();
        }

        #endregion

        #region Implementation of IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            // Dispose only calls UnsubscribeFromEvents, which is empty in this class.
            UnsubscribeFromEvents();
        }

        #endregion
    }
}
