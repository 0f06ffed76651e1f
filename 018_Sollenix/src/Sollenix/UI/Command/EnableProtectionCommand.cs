/*
 * Command that queues App.EnableProtection on FastThreadPool through SubmitTask.
 */
using SolleNix.Utils.Base.Threading;

namespace Sollenix.UI.Command
{
    public class EnableProtectionCommand : DelegateCommand
    {
        public EnableProtectionCommand() : base(() => FastThreadPool.SubmitTask(App.EnableProtection)){ }
    }
}
