using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Sollenix.UI.Controls
{
    /// <summary>
    /// A workaround of <see cref="TextBlock"/> that forces it to create an <see cref="AutomationPeer"/> for UI Automation activity
	/// (see https://support.microsoft.com/kb/2151303/).
    /// </summary>
	public class AutomatableTextBlock : TextBlock
    {
        /// <inheritdoc />
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new AutomatableTextBlockPeer(this);
        }

        private class AutomatableTextBlockPeer : TextBlockAutomationPeer
        {
            public AutomatableTextBlockPeer(TextBlock owner) : base(owner)
            {
                // Calling GetName here evaluates the peer's name as soon as it is created, before
                // any automation client asks for it.
                GetName();
            }

            /// <summary>
            /// Reporting the text block as a control element makes it appear in the control view of
            /// the automation tree.
            /// </summary>
            protected override bool IsControlElementCore()
            {
                return true;
            }
        }
    }
}
