/*
 * Code-behind for a user control; its constructor loads the XAML-defined layout.
 */
#nullable disable
using System.Windows.Controls;

namespace Sollenix.View;

public partial class NotConnectedView : UserControl
{
    public NotConnectedView()
    {
        InitializeComponent();
    }
}
