/*
 * Pushes parental control changes from the client to the Sciter UI. Three sources feed it: reloads
 * of the mapped settings, which are throttled and then re-read; updates of the allow and block
 * domain lists, which are converted from protobuf to Sciter models; and property changes on the
 * client access service. Each notification ends in a Mediator.CallSciterMethod call whose name is
 * this type's name followed by a method name constant. Services are resolved and handlers attached
 * in the constructor, and Dispose detaches the settings handler and disposes the domain list
 * observer.
 */
using System;
using System.ComponentModel;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Threading;
using Sollenix.Global.Model.Domains;
using static Sollenix.UI.ClientServiceLocator;
using Sollenix.UI.Sciter;
using Sollenix.UI.SciterMapping.Helpers.DomainsListObserver;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using Sollenix.UI.Service;

namespace SolleNix.Sciter
{
    // ReSharper disable once InconsistentNaming
    public class ParentalControlSettingsCallbackService : BaseCallbackService, IParentalControlSettingsCallbackService, IDisposable
    {
        private IMappingService<ParentalControlSettings> m_ParentalControlSettingsMappingService;
        private IDomainsListObserver m_DomainsListObserver;
        private IClientAccessService m_ClientAccessService;

        /// <summary>
        /// The key under which ThrottleEvent groups settings-reload notifications. It reuses the
        /// method name constant, the same pattern RegionalFiltersSettingsCallbackService follows
        /// with its own constant.
        /// </summary>
        private static readonly string ON_PARENTAL_CONTROL_SETTINGS_UPDATED_THROTTLE_KEY =
            MethodsNames.OnParentalControlSettingsUpdated;

        /// <summary>
        /// Delay handed to ThrottleEvent for settings reloads.
        /// </summary>
        private static readonly TimeSpan THROTTLE_DELAY = TimeSpan.FromMilliseconds(200);

        /// <summary>
        /// Prefix for every callback name sent to the UI, for example this class's name followed by
        /// the OnDomainsAllowlistUpdated constant.
        /// </summary>
        private readonly string m_CurrentTypeName;

        private void ResolveServices()
        {
            m_ParentalControlSettingsMappingService = IoC.Resolve<IMappingService<ParentalControlSettings>>();
            m_DomainsListObserver = IoC.Resolve<IDomainsListObserver>();
            m_ClientAccessService = IoC.Resolve<IClientAccessService>();
            // Attached during resolution, so access changes are watched from construction onward.
            m_ClientAccessService.PropertyChanged += OnAccessChanged;
        }

        private void OnAccessChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change triggers this check, whichever property it was. When
            // CheckAccess(null) returns true nothing is sent; only a failed check notifies the UI.
            if (m_ClientAccessService.CheckAccess(null))
            {
                return;
            }

            OnParentalControlAccessCheck(EmptyValue.Instance);
        }

        private void SubscribeToEvents()
        {
            m_ParentalControlSettingsMappingService.Reloaded += OnParentalControlSettingsUpdatedInner;
            m_DomainsListObserver.Observe(DomainsListType.ParentalControlAllowList, OnParentalControlAllowLstUpdated);
            m_DomainsListObserver.Observe(DomainsListType.ParentalControlBlockList, OnParentalControlBlockListUpdated);
        }

        private void OnParentalControlBlockListUpdated(Sollenix.Global.Model.Protobuf.DomainsList list)
        {
            // Converts the protobuf list into the Sciter DomainsList that the UI callback carries;
            // the allow-list handler below does the same.
            var blocklist = list.ToSciter<Sollenix.Global.Model.Protobuf.DomainsList, DomainsList>();
            OnDomainsBlocklistUpdated(blocklist);
        }

        private void OnParentalControlAllowLstUpdated(Sollenix.Global.Model.Protobuf.DomainsList list)
        {
            var allowlist = list.ToSciter<Sollenix.Global.Model.Protobuf.DomainsList, DomainsList>();
            OnDomainsAllowlistUpdated(allowlist);
        }

        private void OnParentalControlSettingsUpdatedInner(object sender, ParentalControlSettings parentalControlSettings)
        {
            // The event argument is not used. When the throttled action runs, it reads the mapping
            // service again, so it sends the value current at that moment rather than the one
            // raised with the event.
            ThrottleEvent.Throttle(ON_PARENTAL_CONTROL_SETTINGS_UPDATED_THROTTLE_KEY, () =>
                {
                    var parentalControl = m_ParentalControlSettingsMappingService.GetValue();
                    OnParentalControlSettingsUpdated(parentalControl);
                }, 
                THROTTLE_DELAY);
        }

        private void UnsubscribeFromEvents()
        {
            m_ParentalControlSettingsMappingService.Reloaded -= OnParentalControlSettingsUpdatedInner;
            // Both domain-list observations were registered on this one observer, so disposing it
            // is the only teardown made for the list callbacks.
            m_DomainsListObserver?.Dispose();
        }

        public ParentalControlSettingsCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            // The type name becomes part of every callback name, so renaming the class changes the
            // method names the UI must expose.
            m_CurrentTypeName = GetType().Name ?? throw new InvalidOperationException();
            ResolveServices();
            // Must follow ResolveServices, because subscribing dereferences the fields it sets.
            SubscribeToEvents();
        }

        /// <inheritdoc />
        public EmptyValue OnParentalControlAccessCheck(EmptyValue obj)
        {
            const string methodName = MethodsNames.OnParentalControlAccessCheck;
            var callback = m_CurrentTypeName + methodName;
            // Sends the value passed in; OnAccessChanged passes EmptyValue.Instance.
            Mediator.CallSciterMethod(callback, obj);
            return new EmptyValue();
        }

        /// <summary>
        /// Method is invoked when parental control settings was updated. Returns <see cref="T:SolleNix.Sciter.Types.EmptyValue" />.
        /// </summary>
        /// <param name="obj">Parameters of the method.</param>
        /// <returns>Value of <see cref="T:SolleNix.Sciter.Types.EmptyValue" />.</returns>
        public EmptyValue OnParentalControlSettingsUpdated(ParentalControlSettings obj)
        {
            const string methodName = MethodsNames.OnParentalControlSettingsUpdated;
            var callback = m_CurrentTypeName + methodName;
            Mediator.CallSciterMethod(callback, obj);
            return new EmptyValue();
        }

        /// <summary>
        /// Method is invoked when parental control allow-list was updated. Returns <see cref="T:SolleNix.Sciter.Types.EmptyValue" />.
        /// </summary>
        /// <param name="obj">Parameters of the method.</param>
        /// <returns>Value of <see cref="T:SolleNix.Sciter.Types.EmptyValue" />.</returns>
        public EmptyValue OnDomainsAllowlistUpdated(DomainsList obj)
        {
            const string methodName = MethodsNames.OnDomainsAllowlistUpdated;
            var callback = m_CurrentTypeName + methodName;
            Mediator.CallSciterMethod(callback, obj);
            return new EmptyValue();
        }

        /// <summary>
        /// Method is invoked when parental control block-list was updated. Returns <see cref="T:SolleNix.Sciter.Types.EmptyValue" />.
        /// </summary>
        /// <param name="obj">Parameters of the method.</param>
        /// <returns>Value of <see cref="T:SolleNix.Sciter.Types.EmptyValue" />.</returns>
        public EmptyValue OnDomainsBlocklistUpdated(DomainsList obj)
        {
            const string methodName = MethodsNames.OnDomainsBlocklistUpdated;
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
