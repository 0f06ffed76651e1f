/*
 * A WPF user control with no logic of its own, whose constructor loads the layout declared in
 * XAML.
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
    /// Interaction logic for BrowsingSecuritySettingsBlockView.xaml
    /// </summary>
    public partial class BrowsingSecuritySettingsBlockView : UserControl
    {
        public BrowsingSecuritySettingsBlockView()
        {
            // Builds the element tree from the XAML, and skipping it leaves nothing on screen.
            InitializeComponent();
        }
    }
}
