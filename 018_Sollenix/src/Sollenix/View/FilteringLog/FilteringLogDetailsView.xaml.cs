using System.Windows;

namespace Sollenix.View.FilteringLog
{

    /// <summary>
    /// Логика взаимодействия для FilteringLogDetailsView.xaml
    /// </summary>
    public partial class FilteringLogDetailsView
    {
        /// <summary>
        /// This view only loads its XAML layout and has no logic of its own.
        /// </summary>
        public FilteringLogDetailsView()
        {
            this.InitializeComponent();
        }
    }
}
