using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace Sollenix.View.Settings.Blocks
{
    /// <summary>
    /// Interaction logic for StealthModeTrackingMethodsBlockView.xaml
    /// </summary>
    public partial class StealthModeTrackingMethodsBlockView : UserControl
    {
    }
}
