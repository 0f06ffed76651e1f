using System.Windows.Controls;

namespace Sollenix.Burn.Views
{
    /// <summary>
    /// Interaction logic for BaseResultErrorBlock.xaml
    /// </summary>
    public partial class BaseResultErrorBlock : UserControl
    {
        public BaseResultErrorBlock()
        {
            InitializeComponent();
        }
    }
}
