/*
 * Command whose action is App.ExtendTrial itself, passed as a method group.
 */
namespace Sollenix.UI.Command
{
    public class OpenExtendTrialCommand : DelegateCommand
    {
        public OpenExtendTrialCommand()
            : base(App.ExtendTrial)
        {

        }
    }
}
