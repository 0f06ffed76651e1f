/*
 * Code-behind for a WPF user control defined entirely in XAML, where construction just loads the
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
    /// Interaction logic for BrowsersSettingsBlockView.xaml
    /// </summary>
    public partial class BrowsersSettingsBlockView : UserControl
    {
        public BrowsersSettingsBlockView()
        {
            // This must run before any named element from the XAML is touched.
            InitializeComponent();
        }
    }
}
