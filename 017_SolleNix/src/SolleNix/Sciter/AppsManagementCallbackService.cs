/*
 * Pushes the application list to the Sciter UI when the GetApplicationsResponse mapping service
 * reloads. The constructor resolves that service from ClientServiceLocator.IoC before
 * SubscribeToEvents attaches a Reloaded handler, since that line dereferences the field. Each
 * reload goes to ThrottleEvent.Throttle under one static key with a 200 ms delay. The delayed
 * action sends the value read from the service at that time, and Dispose detaches the handler.
 */
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
    using System;

    using Sollenix.UI;
    using Sollenix.UI.SciterMapping.SciterModelMappingServices;
    using SolleNix.Utils.Threading;

    /// <summary>
    /// <see cref="IAppsManagementCallbackService"/>
    /// </summary>
    public class AppsManagementCallbackService : BaseCallbackService, IAppsManagementCallbackService, IDisposable
    {
        #region Private fields

        /// <summary>
        /// The key is the string "OnAppsManagementUpdated", the same for every instance.
        /// </summary>
        private static readonly string ON_APPS_MANAGEMENT_UPDATED_THROTTLE_KEY =
            nameof(OnAppsManagementUpdated);

        private static readonly TimeSpan THROTTLE_DELAY = TimeSpan.FromMilliseconds(200);

        /// <inheritdoc cref="ResolveServices()"/>
        private IMappingService<SolleNix.Sciter.Types.GetApplicationsResponse> m_ApplicationsMappingService;


        /// <inheritdoc cref="BaseCallbackService"/>
        private readonly string m_CurrentTypeName;

        #endregion

        #region Private methods

        /// <inheritdoc cref="BaseCallbackService"/>
        private void ResolveServices()
        {
            m_ApplicationsMappingService =
                ClientServiceLocator.IoC.Resolve<IMappingService<SolleNix.Sciter.Types.GetApplicationsResponse>>();
        }

        /// <inheritdoc cref="BaseCallbackService"/>
        private void SubscribeToEvents()
        {
            // Attached once per instance in the constructor; attaching again would deliver each
            // reload twice.
            m_ApplicationsMappingService.Reloaded += OnApplicationsUpdatedInner;
        }

        private void OnApplicationsUpdatedInner(object sender, SolleNix.Sciter.Types.GetApplicationsResponse e)
        {
            ThrottleEvent.Throttle(ON_APPS_MANAGEMENT_UPDATED_THROTTLE_KEY, () =>
            {
                // The event argument e is ignored; GetValue supplies the response as it is when
                // the delayed action runs.
                var response = m_ApplicationsMappingService.GetValue();
                OnAppsManagementUpdated(response);
            }, delay: THROTTLE_DELAY);
        }

        /// <inheritdoc cref="BaseCallbackService"/>
        private void UnsubscribeFromEvents()
        {
            // Removing the same method reference stops further Reloaded calls into this instance
            // after Dispose.
            m_ApplicationsMappingService.Reloaded -= OnApplicationsUpdatedInner;
        }
        #endregion

        #region IAppsManagementCallbackService

        /// <summary>
        /// Constructor <see cref="AppsManagementCallbackService"/>
        /// </summary>
        /// <param name="mediator"><see cref="ICallbackServiceMediator"/></param>
        public AppsManagementCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            // gets current type name once, case this service will be created once
            m_CurrentTypeName = GetType().Name ?? "";
            // resolve all needed services
            ResolveServices();
            // subscribe to all events
            SubscribeToEvents();
        }

        /// <inheritdoc cref="IAppsManagementCallbackService.OnAppsManagementUpdated"/>
        public EmptyValue OnAppsManagementUpdated(SolleNix.Sciter.Types.GetApplicationsResponse obj)
        {
            // Sends "AppsManagementCallbackService.OnAppsManagementUpdated" with the response
            // unchanged and returns a new EmptyValue.
            var methodName = m_CurrentTypeName + ".OnAppsManagementUpdated";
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
