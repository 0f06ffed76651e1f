using Sollenix.Global;

namespace Sollenix.UI.Command
{
    /// <summary>
    /// Hands ToolsUtils.RunVpn over as the action, with no thread-pool wrapping.
    /// </summary>
    public class OpenVpnCommand : DelegateCommand
    {
        public OpenVpnCommand()
            : base(ToolsUtils.RunVpn)
        {

        }
    }
}
