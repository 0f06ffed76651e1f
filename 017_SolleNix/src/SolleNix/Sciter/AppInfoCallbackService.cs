using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
    using System;

    /// <summary>
    /// <see cref="IAppInfoCallbackService"/>
    /// </summary>
    public class AppInfoCallbackService : BaseCallbackService, IAppInfoCallbackService, IDisposable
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

        #region IAppInfoCallbackServices

        /// <summary>
        /// Constructor <see cref="AppInfoCallbackService"/>
        /// </summary>
        /// <param name="mediator"><see cref="ICallbackServiceMediator"/></param>
        public AppInfoCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            // gets current type name once, case this service will be created once
            m_CurrentTypeName = GetType().Name ?? "";
            // resolve all needed services
            ResolveServices();
            // subscribe to all events
            SubscribeToEvents();
        }

        /// <inheritdoc cref="IAppInfoCallbackService.OnAppInfoUpdated"/>
        public EmptyValue OnAppInfoUpdated(EmptyValue obj)
        {
            // The interface is only notified; it must query the app info itself because nothing is
            // sent with the call.
            var methodName = m_CurrentTypeName + ".OnAppInfoUpdated";
            Mediator.CallSciterMethod(methodName, obj);

            return new EmptyValue();
        }

        #endregion

        #region Implementation of IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        #endregion
    }
}
