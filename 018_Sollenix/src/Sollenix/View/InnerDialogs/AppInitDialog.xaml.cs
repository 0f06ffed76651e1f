/*
 * Code-behind whose constructor builds this user control from its XAML markup.
 */
#nullable disable
using System.Windows.Controls;

namespace Sollenix.View.InnerDialogs;

public partial class AppInitDialog : UserControl
{
    public AppInitDialog()
    {
        InitializeComponent();
    }
}
