using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter;

using System;
using System.ComponentModel;
using Sollenix.UI.Events;
using Sollenix.UI.Service;
using TinyMessenger;

/// <summary>
/// <see cref="ISollenixVpnSettingsCallbackService"/>
/// </summary>
public class SollenixVpnSettingsCallbackService : BaseCallbackService, ISollenixVpnSettingsCallbackService, IDisposable
{
    #region Private fields

    /// <inheritdoc cref="SubscribeToEvents"/>
    private ITinyMessengerHub m_Hub;

    /// <inheritdoc cref="SubscribeToEvents"/>
    private TinyMessageSubscriptionToken m_LogLevelChangedMessageToken;

    /// <summary>
    ///     Client vpn promo service.
    /// </summary>
    private IClientVpnPromoService m_ClientVpnPromoService;

    /// <inheritdoc cref="BaseCallbackService"/>
    private readonly string m_CurrentTypeName;

    #endregion

    #region Private methods

    /// <inheritdoc cref="BaseCallbackService"/>
    private void ResolveServices()
    {
        // Both services must resolve before SubscribeToEvents, which dereferences them without
        // null checks.
        m_Hub = Sollenix.UI.ClientServiceLocator.IoC.Resolve<ITinyMessengerHub>();
        m_ClientVpnPromoService = Sollenix.UI.ClientServiceLocator.IoC.Resolve<IClientVpnPromoService>();
    }

    /// <inheritdoc cref="BaseCallbackService"/>
    private void SubscribeToEvents()
    {
        m_LogLevelChangedMessageToken =
            m_Hub.Subscribe<ClientLogLevelChangedToVerboseInTrayMessage>(OnClientLogLevelChangedToVerboseInTrayMessage);
        m_ClientVpnPromoService.PropertyChanged += OnVpnPromoPropertyChanged;
    }

    /// <summary>
    /// Property changed event handler.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="eventArgs">Event's args.</param>
    private void OnVpnPromoPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
    {
        // Any property change pushes the whole settings object, whatever property name the args
        // carry.
        OnSollenixVpnSettingsUpdated(m_ClientVpnPromoService.SollenixVpnSettings);
    }

    /// <summary>
    /// Client log level changed to verbose event handler
    /// </summary>
    private void OnClientLogLevelChangedToVerboseInTrayMessage(ClientLogLevelChangedToVerboseInTrayMessage obj)
    {
        // The message body is unused; each message asks the interface to show the confirmation
        // dialog once.
        OnVerboseLogLevelConfirmationDialogRequired(EmptyValue.Instance);
    }

    /// <inheritdoc cref="BaseCallbackService"/>
    private void UnsubscribeFromEvents()
    {
        m_LogLevelChangedMessageToken?.Dispose();
        // Detaching the handler keeps the promo service from holding this instance alive after
        // disposal.
        m_ClientVpnPromoService.PropertyChanged -= OnVpnPromoPropertyChanged;
    }
    #endregion

    #region ISollenixVpnSettingsCallbackService

    /// <summary>
    /// Constructor <see cref="SollenixVpnSettingsCallbackService"/>
    /// </summary>
    /// <param name="mediator"><see cref="ICallbackServiceMediator"/></param>
    public SollenixVpnSettingsCallbackService(ICallbackServiceMediator mediator) : base(mediator)
    {
        // gets current type name once, case this service will be created once
        m_CurrentTypeName = GetType().Name ?? "";
        // resolve all needed services
        ResolveServices();
        // subscribe to all events
        SubscribeToEvents();
    }

    /// <inheritdoc cref="ISollenixVpnSettingsCallbackService.OnSollenixVpnSettingsUpdated"/>
    public EmptyValue OnSollenixVpnSettingsUpdated(Types.SollenixVpnSettings obj)
    {
        var methodName = m_CurrentTypeName + ".OnSollenixVpnSettingsUpdated";
        Mediator.CallSciterMethod(methodName, obj);

        return new EmptyValue();
    }

    /// <inheritdoc cref="ISollenixVpnSettingsCallbackService.OnVerboseLogLevelConfirmationDialogRequired"/>
    public EmptyValue OnVerboseLogLevelConfirmationDialogRequired(EmptyValue obj)
    {
        var methodName = m_CurrentTypeName + ".OnVerboseLogLevelConfirmationDialogRequired";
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
