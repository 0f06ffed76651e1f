/*
 * Command that queues App.DisableProtection on FastThreadPool via SubmitTask rather than calling
 * it directly.
 */
using SolleNix.Utils.Base.Threading;

namespace Sollenix.UI.Command
{
    public class DisableProtectionCommand : DelegateCommand
    {
        public DisableProtectionCommand() : base(()=>FastThreadPool.SubmitTask(App.DisableProtection))
        {
            
        }
    }
}
