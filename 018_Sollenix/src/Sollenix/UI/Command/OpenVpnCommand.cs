using Sollenix.Commons;

namespace Sollenix.UI.Command
{
    /// <summary>
    /// Hands VpnUtils.RunVpn over as the action, with no thread-pool wrapping.
    /// </summary>
    public class OpenVpnCommand : DelegateCommand
    {
        public OpenVpnCommand()
            : base(VpnUtils.RunVpn)
        {

        }
    }
}
