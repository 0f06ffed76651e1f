/*
 * WPF user-control code-behind whose only work is loading its XAML.
 */
using System.Windows.Controls;

namespace Sollenix.View.Settings.Blocks
{
    public partial class AdBlockerSettingsBlockView : UserControl
    {
        public AdBlockerSettingsBlockView()
        {
            InitializeComponent();
        }
    }
}
