/*
 * Forwards adapter exception notifications to the Sciter side through the mediator inherited from
 * BaseCallbackService.
 */
namespace Sollenix.UI.Service.Impl
{
    using SolleNix.Sciter.BaseApi.Helpers;
    using SolleNix.Sciter.Types;

    public sealed class ClientAdapterCrashService : BaseCallbackService, IClientAdapterCrashService
    {
        #region Fields

        private readonly ICallbackServiceMediator m_CallbackServiceMediator;

        #endregion

        #region Constructors

        public ClientAdapterCrashService(ICallbackServiceMediator callbackServiceMediator)
            : base(callbackServiceMediator)
        {
        }

        #endregion

        #region Public methods

        public EmptyValue OnSciterAdapterException(EmptyValue obj)
        {
            // The callback name is built from the runtime type name plus a fixed suffix.
            var callbackName = GetType().Name + va.vb.qW();
            Mediator.CallSciterMethod(callbackName, obj);
            // Always returns a new empty value, whatever the mediator call did.
            return new EmptyValue();
        }

        #endregion
    }
}
