using System.Windows.Controls;

namespace Sollenix.Burn.Views
{
    /// <summary>
    /// Interaction logic for BaseResultSuccessBlock.xaml
    /// </summary>
    public partial class BaseResultSuccessBlock : UserControl
    {
        public BaseResultSuccessBlock()
        {
            InitializeComponent();
        }
    }
}
