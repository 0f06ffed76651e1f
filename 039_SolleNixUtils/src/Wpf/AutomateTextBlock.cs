/*
 * TextBlock whose automation peer is a TextBlockAutomationPeer created for this instance on
 * request.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace SolleNix.Utils.Wpf
{
    public class AutomateTextBlock : TextBlock
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new TextBlockAutomationPeer(this);
        }
    }
}
