using System;
using SolleNix.Utils.Base.Logging;

namespace SolleNix.Sciter.BaseApi.Helpers
{
    /// <summary>
    /// Carries calls from the callback services to the script functions of the Sciter UI.
    /// </summary>
    public interface ICallbackServiceMediator
    {
        void CallSciterMethod(string methodName, object argument);
    }

    /// <summary>
    /// Base of the services that push events to the Sciter UI through the mediator.
    /// </summary>
    public abstract class BaseCallbackService
    {
        protected BaseCallbackService(ICallbackServiceMediator mediator)
        {
            Mediator = mediator;
        }

        protected ICallbackServiceMediator Mediator { get; }
    }

    /// <summary>
    /// The mediator the program registers: it hands each call to the Sciter host once a host is
    /// attached, and drops calls made while no UI is loaded.
    /// </summary>
    public class CallbackServiceMediator : ICallbackServiceMediator
    {
        private Action<string, object[]> m_CallSciterMethod;

        /// <summary>
        /// Attaches the host's script call (null detaches it)
        /// </summary>
        public void Attach(Action<string, object[]> callSciterMethod)
        {
            m_CallSciterMethod = callSciterMethod;
        }

        public void CallSciterMethod(string methodName, object argument)
        {
            var callSciterMethod = m_CallSciterMethod;
            if (callSciterMethod == null)
            {
                Logger.Verbose("No Sciter host is attached, dropping the call: {0}", methodName);
                return;
            }

            callSciterMethod(methodName, new[] { argument });
        }
    }
}
