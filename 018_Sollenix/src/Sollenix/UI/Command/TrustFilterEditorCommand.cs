/*
 * Command that flips a filter subscription's trusted flag at once, then sends the new state to the
 * filter subscription service. That call goes through ThrottleEvent under a fixed key and a
 * five-second span.
 */
using System;
using SolleNix.Utils.Threading;
using Sollenix.UI.Model;
using Sollenix.UI.Service;

namespace Sollenix.UI.Command
{
    public class TrustFilterEditorCommand : ICommand<object>
    {
        public TrustFilterEditorCommand()
            : base(ExecuteCommand)
        {
        }

        public static void ExecuteCommand(object param)
        {
            FilterSubscriptionUI filter = param as FilterSubscriptionUI;

            // A null parameter, or one of any other type, does nothing.
            if (filter == null)
                return;

            filter.IsTrusted = !filter.IsTrusted;

            // The service is resolved only inside the throttled action, not when the command runs.
            ThrottleEvent.Throttle("TrustedFiltersReload", () =>
            {
                ClientServiceLocator.IoC.Resolve<IClientFilterSubscriptionService>().UpdateFilterSubscriptionState(filter);
            }, TimeSpan.FromSeconds(5));
        }
    }
}
