/*
 * A WPF user control whose content comes from XAML, loaded once when the control is constructed.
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
    /// Interaction logic for StealthModeBrowserApiBlockView.xaml
    /// </summary>
    public partial class StealthModeBrowserApiBlockView : UserControl
    {
        public StealthModeBrowserApiBlockView()
        {
            // Parses the markup and connects its named elements to fields.
            InitializeComponent();
        }
    }
}
