/*
 * Code-behind for a WPF user control that only loads its XAML markup and adds no behavior.
 */
using System.Windows.Controls;

namespace Sollenix.View.License
{
    /// <summary>
    /// Interaction logic for StatisticView.xaml
    /// </summary>
    public partial class StatisticView : UserControl
    {
        #region Construction

        public StatisticView()
        {
            // Builds the control's content from its XAML; without this call the control stays
            // empty.
            InitializeComponent();
        }

        #endregion
    }
}
