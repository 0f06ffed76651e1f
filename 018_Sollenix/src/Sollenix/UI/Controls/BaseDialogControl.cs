using System.Windows.Controls;

namespace Sollenix.UI.Controls
{
    /// <summary>
    /// Base of the inner dialogs; their look comes from the BaseDialogControlStyle and
    /// BaseDialogControlBackStyle resources.
    /// </summary>
    public class BaseDialogControl : UserControl
    {
    }
}
