using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
    using System;

    /// <summary>
    /// <see cref="IApplicationStartupCallbackService"/>
    /// </summary>
    public class ApplicationStartupCallbackService : BaseCallbackService, IApplicationStartupCallbackService, IDisposable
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

        #region IApplicationStartupCallbackServices

        /// <summary>
        /// Constructor <see cref="ApplicationStartupCallbackService"/>
        /// </summary>
        /// <param name="mediator"><see cref="ICallbackServiceMediator"/></param>
        public ApplicationStartupCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            // gets current type name once, case this service will be created once
            m_CurrentTypeName = GetType().Name ?? "";
            // resolve all needed services
            ResolveServices();
            // subscribe to all events
            SubscribeToEvents();
        }

        /// <inheritdoc cref="IApplicationStartupCallbackService.OnApplicationUpgradeStarted"/>
        public EmptyValue OnApplicationUpgradeStarted(EmptyValue obj)
        {
            // Sent separately from the ready call so the interface can show upgrade progress
            // before readiness.
            var methodName = m_CurrentTypeName + ".OnApplicationUpgradeStarted";
            Mediator.CallSciterMethod(methodName, obj);

            return new EmptyValue();
        }

        /// <inheritdoc cref="IApplicationStartupCallbackService.OnApplicationReady"/>
        public EmptyValue OnApplicationReady(ApplicationReadyResult obj)
        {
            // Unlike the other calls here, this one carries a result object to the interface.
            var methodName = m_CurrentTypeName + ".OnApplicationReady";
            Mediator.CallSciterMethod(methodName, obj);

            return new EmptyValue();
        }

        #endregion

        #region Implementation of IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            // No-op now since nothing is subscribed; kept for symmetry with the other callback
            // services.
            UnsubscribeFromEvents();
        }

        #endregion
    }
}
