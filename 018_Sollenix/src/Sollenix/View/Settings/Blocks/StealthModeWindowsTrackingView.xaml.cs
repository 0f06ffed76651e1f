/*
 * WPF user-control code-behind that only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sollenix.View.Settings.Blocks
{
    /// <summary>
    /// Логика взаимодействия для StealthModeWindowsTrackingView.xaml
    /// </summary>
    public partial class StealthModeWindowsTrackingView : UserControl
    {
        public StealthModeWindowsTrackingView()
        {
            // Builds the element tree declared in the XAML; without this call the control shows
            // nothing.
            InitializeComponent();
        }
    }
}
