using System.Windows.Controls;

namespace Sollenix.Burn.Views
{
    /// <summary>
    /// Interaction logic for BaseResult.xaml
    /// </summary>
    public partial class BaseResult : UserControl
    {
        public BaseResult()
        {
            InitializeComponent();
        }
    }
}
