using System.Windows;
using System.Windows.Controls;
using Sollenix.Commons.Concurrency;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using Sollenix.ViewModel;


namespace Sollenix.View
{
	/// <summary>
	/// Interaction logic for ProtectionStatisticsView.xaml
	/// </summary>
	public partial class ProtectionStatisticsView
	{

		#region private methods

		private void ProtectionStatisticsView_Loaded(object sender, RoutedEventArgs e)
		{
			// ReSharper disable once SuspiciousTypeConversion.Global
			StatisticsViewModel statisticsViewModel = DataContext as StatisticsViewModel;
			if (statisticsViewModel == null)
				return;
			int selectedIndex = statisticsViewModel.SelectedChartPeriod;
			// Switching to another index and then back makes the combo box report a selection
			// change even when it already shows the stored period. For example, stored 0 goes to 1
			// then 0, and stored 2 goes to 0 then 2.
			periodComboBox.SelectedIndex = selectedIndex == 0 ? 1 : 0;
			periodComboBox.SelectedIndex = selectedIndex;
		}


		#endregion

		#region public methods

		/// <summary>
		/// Public constructor without params
		/// </summary>
		public ProtectionStatisticsView()
		{
			InitializeComponent();
		}



		#endregion
	}
}
