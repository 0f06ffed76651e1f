/*
 * Sends Windows advanced settings to the Sciter UI whenever the reloadable storage of the protobuf
 * model reports a reload. ResolveServices takes the storage from ClientServiceLocator.IoC and a
 * protobuf-to-Sciter mapper from SciterConversionHelper. The constructor runs it before
 * SubscribeToEvents, which needs the storage. Each Reloaded event maps the new value and calls
 * Sciter at once, with no throttle, and Dispose detaches the handler.
 */
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
    using System;
    using Sollenix.Commons.Mapping;

    using Sollenix.UI;
    using Sollenix.UI.Sciter;
    using Sollenix.UI.SciterMapping.SourceModelStorage;
    using SolleNix.Utils.Base.Logging;

    /// <summary>
    /// <see cref="IAdvancedSettingsCallbackService"/>
    /// </summary>
    public class AdvancedSettingsCallbackService : BaseCallbackService, IAdvancedSettingsCallbackService, IDisposable
    {
        #region Private fields

        /// <inheritdoc cref="ResolveServices()"/>
        private IReloadableStorage<Sollenix.Global.Model.Protobuf.WindowsAdvancedSettings> m_ClientWindowsAdvancedSettingsStorage;

        /// <inheritdoc cref="ResolveServices()"/>
        private IMapper<Sollenix.Global.Model.Protobuf.WindowsAdvancedSettings, Types.WindowsAdvancedSettings> m_WindowsAdvancedSettingsMapper;


        /// <inheritdoc cref="BaseCallbackService"/>
        private readonly string m_CurrentTypeName;

        #endregion

        #region Private methods

        /// <inheritdoc cref="BaseCallbackService"/>
        private void ResolveServices()
        {
            m_ClientWindowsAdvancedSettingsStorage =
                ClientServiceLocator.IoC.Resolve<IReloadableStorage<Sollenix.Global.Model.Protobuf.WindowsAdvancedSettings>>();
            // The mapper comes from SciterConversionHelper, not from the IoC container used for
            // the storage.
            m_WindowsAdvancedSettingsMapper =
                SciterConversionHelper
                    .ResolveMapper<Sollenix.Global.Model.Protobuf.WindowsAdvancedSettings, Types.WindowsAdvancedSettings>();
        }

        /// <inheritdoc cref="BaseCallbackService"/>
        private void SubscribeToEvents()
        {
            m_ClientWindowsAdvancedSettingsStorage.Reloaded += OnWindowsAdvancedSettingsUpdated;
        }

        private void OnWindowsAdvancedSettingsUpdated(
            object sender,
            Sollenix.Global.Model.Protobuf.WindowsAdvancedSettings windowsAdvancedSettings)
        {
            // The mapped Types.WindowsAdvancedSettings is wrapped in an AdvancedSettings, the type
            // OnAdvancedSettingsUpdated takes; the sender argument is not used.
            var advancedSettings = new AdvancedSettings(m_WindowsAdvancedSettingsMapper.Map(windowsAdvancedSettings));
            OnAdvancedSettingsUpdated(advancedSettings);
            // The log entry is written only after the Sciter call returns, so nothing is logged
            // here if that call throws.
            Logger.Info("Sent message", advancedSettings);
        }

        /// <inheritdoc cref="BaseCallbackService"/>
        private void UnsubscribeFromEvents()
        {
            // Must remove the same handler added in SubscribeToEvents, or the storage keeps a
            // reference to this instance after Dispose.
            m_ClientWindowsAdvancedSettingsStorage.Reloaded -= OnWindowsAdvancedSettingsUpdated;
        }
        #endregion

        #region IAdvancedSettingsCallbackService

        /// <summary>
        /// Constructor <see cref="AdvancedSettingsCallbackService"/>
        /// </summary>
        /// <param name="mediator"><see cref="ICallbackServiceMediator"/></param>
        public AdvancedSettingsCallbackService(ICallbackServiceMediator mediator) : base(mediator)
        {
            // gets current type name once, case this service will be created once
            m_CurrentTypeName = GetType().Name ?? "";
            // resolve all needed services
            ResolveServices();
            // subscribe to all events
            SubscribeToEvents();
        }

        /// <inheritdoc cref="IAdvancedSettingsCallbackService.OnAdvancedSettingsUpdated"/>
        public EmptyValue OnAdvancedSettingsUpdated(Types.AdvancedSettings obj)
        {
            // The method name becomes "AdvancedSettingsCallbackService.OnAdvancedSettingsUpdated";
            // the settings object is passed on as is and a new EmptyValue is returned.
            var methodName = m_CurrentTypeName + ".OnAdvancedSettingsUpdated";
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
