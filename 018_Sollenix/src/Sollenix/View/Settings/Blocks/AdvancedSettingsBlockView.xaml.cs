/*
 * Backs a WPF user control whose whole layout lives in its XAML, so the code only loads that
 * markup.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace Sollenix.View.Settings.Blocks
{
    /// <summary>
    /// Interaction logic for AdvancedSettingsBlockView.xaml
    /// </summary>
    public partial class AdvancedSettingsBlockView : UserControl
    {
        public AdvancedSettingsBlockView()
        {
            // Without this call the control renders empty.
            InitializeComponent();
        }
    }
}
