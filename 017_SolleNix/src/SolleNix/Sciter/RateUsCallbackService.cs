using System;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter;

using Sollenix.Ipc.Events;
using Sollenix.UI;
using TinyMessenger;

/// <summary>
/// <see cref="IRateUsCallbackService"/>
/// </summary>
public class RateUsCallbackService : BaseCallbackService, IRateUsCallbackService, IDisposable
{
    #region Private fields

    /// <inheritdoc cref="ResolveServices()"/>
    private ITinyMessengerHub m_Hub;

    /// <inheritdoc cref="SubscribeToEvents"/>
    private TinyMessageSubscriptionToken m_ClientTabChangedMessageToken;

    /// <inheritdoc cref="BaseCallbackService"/>
    private readonly string m_CurrentTypeName;

    #endregion

    #region Private methods

    /// <inheritdoc cref="BaseCallbackService"/>
    private void ResolveServices()
    {
        m_Hub = ClientServiceLocator.IoC.Resolve<ITinyMessengerHub>();
    }

    /// <inheritdoc cref="BaseCallbackService"/>
    private void SubscribeToEvents() =>
        m_ClientTabChangedMessageToken = m_Hub.Subscribe<ServiceShowRateUsDialogMessage>(_ =>
        {
            // The message payload is ignored; every published message raises one call into the
            // interface.
            OnRateUsDialogNeeded(EmptyValue.Instance);
        });

    /// <inheritdoc cref="BaseCallbackService"/>
    private void UnsubscribeFromEvents()
    {
        // Null-conditional because Dispose may run when subscription never completed.
        m_ClientTabChangedMessageToken?.Dispose();
    }
    #endregion

    #region IRateUsCallbackService

    /// <summary>
    /// Constructor <see cref="RateUsCallbackService"/>
    /// </summary>
    /// <param name="mediator">
    /// <see cref="ICallbackServiceMediator"/>
    /// </param>
    public RateUsCallbackService(ICallbackServiceMediator mediator) : base(mediator)
    {
        // gets current type name once, case this service will be created once
        m_CurrentTypeName = GetType().Name ?? "";
        // resolve all needed services
        ResolveServices();
        // subscribe to all events
        SubscribeToEvents();
    }

    /// <inheritdoc cref="IRateUsCallbackService.OnRateUsDialogNeeded"/>
    public EmptyValue OnRateUsDialogNeeded(EmptyValue obj)
    {
        // The interface method is addressed as "TypeName.Method", e.g.
        // "RateUsCallbackService.OnRateUsDialogNeeded", so renaming the class changes the name the
        // script side must handle.
        var methodName = m_CurrentTypeName + ".OnRateUsDialogNeeded";
        Mediator.CallSciterMethod(methodName, obj);

        // A fresh EmptyValue is returned rather than the passed-in instance; callers get no result
        // data.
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
