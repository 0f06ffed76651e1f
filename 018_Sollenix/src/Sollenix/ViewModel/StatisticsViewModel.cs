using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using Sollenix.Command;
using Sollenix.Parameters;
using Sollenix.UI.Controllers;
using Sollenix.UI.Controllers.Interfaces;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.DataSources;

namespace Sollenix.ViewModel
{
	/// <summary>
	/// Class that represents statistics view model
	/// </summary>
	public class StatisticsViewModel : ViewModelBase
	{
		#region Private fields

		/// <summary>
		/// Statistics colors
		/// </summary>
		private static readonly Pen[] _statisticPen = new Pen[3];

		#endregion

		#region Constructor

		/// <summary>
		/// Static costructor
		/// </summary>
		static StatisticsViewModel()
		{
			// The three pens are shared by every chart; a chart with a first, second and third
			// line always draws them in these colors in that order.
			_statisticPen[0] = new Pen(new SolidColorBrush(Colors.DarkBlue), 2);
			_statisticPen[1] = new Pen(new SolidColorBrush(Colors.DarkGreen), 2);
			_statisticPen[2] = new Pen(new SolidColorBrush(Colors.DarkCyan), 2);
		}

		#endregion

		/// <summary>
		/// Get display name
		/// </summary>
		public override string DisplayName
		{
			get { return Resources.StatisticsViewDisplayName; }
		}

		#region Commands

		/// <summary>
		/// Command for select chart button - draws the chart of the selected type
		/// </summary>
		public ICommand SelectChartCommand
		{
			get
			{
				// Built lazily on first access and then cached, so bindings always get the same
				// command instance.
				return _selectChartCommand ?? (_selectChartCommand = new DelegateCommand<SelectChartParameter>(SelectChart));
			}
		}

		/// <summary>
		/// Command for reset statistics button - executes synchronously the reset statistics counter
		/// </summary>
		public ICommand ResetStatisticsCommand
		{
			get
			{
				return _resetStatisticsCommand ?? (_resetStatisticsCommand = new DelegateCommand(ResetStatistics));
			}
		}

		#endregion

		/// <summary>
		/// Execute the reset statistics command - delegates to service subsystem
		/// </summary>
		private void ResetStatistics()
		{
			// The reset runs to completion before the view switches, so the main screen only
			// appears after the counters are cleared.
			ServiceController.Instance.StatisticsController.ResetStatistics();
			App.ShowView(Resources.MainViewDisplayName);
		}

		/// <summary>
		/// Helper method to draw line
		/// </summary>
		/// <param name="statistics">Source data</param>
		/// <param name="name">Name of the line</param>
		/// <param name="pen">Pen (color, saturation etc.)</param>
		/// <param name="func">Function that returns Y coordinate values</param>
		/// <param name="axis">Horizontal axis</param>
		/// <returns>Line chart</returns>
		private static LineGraph GetLine(IEnumerable<Domain.Stat.Statistics> statistics, object name, Pen pen, Func<Domain.Stat.Statistics, double> func, object axis)
		{
			// The axis is passed as object and cast back here, so the caller must hand over the
			// same HorizontalDateTimeAxis the plotter displays.
			var dateAxis = (HorizontalDateTimeAxis)axis;
			var ds = new EnumerableDataSource<Domain.Stat.Statistics>(statistics);
			// X values come from the axis's own date-to-double conversion, so points line up with
			// the date labels that axis draws.
			ds.SetXMapping(x => dateAxis.ConvertToDouble(x.ReportDate));
			ds.SetYMapping(func);
			var line = new LineGraph(ds);
			line.LinePen = pen;
			// The name becomes the legend text and must be a string, or the cast throws.
			line.Description = new PenDescription((string)name);
			return line;
		}

		/// <summary>
		/// Select chart command method - draws the chart of the selected type
		/// </summary>
		/// <param name="e">Select chart parameter</param>
		private static void SelectChart(object e)
		{
			// Does nothing until both a chart type and a period are chosen, so the plotter keeps
			// whatever it already shows.
			if (((SelectChartParameter) e).ChartType == ChartType.None || ((SelectChartParameter) e).ChartPeriod == ChartPeriod.None)
				return;

			// Clear the chart plotter
			((Plotter) ((SelectChartParameter) e).ChartPlotter).Children.RemoveAll(typeof (IPlotterElement));

			// Get the statisitcs by checked type
			List<Domain.Stat.Statistics> statistics = ((IStatisticsController) ServiceController.Instance.StatisticsController).GetStatistics(((SelectChartParameter) e).ChartType,
				((SelectChartParameter)e).ChartPeriod);

			// The cast assumes the plotter was set up with a date-time horizontal axis; any other
			// axis throws InvalidCastException here.
			var dateAxis = (HorizontalDateTimeAxis)((ChartPlotter)((SelectChartParameter)e).ChartPlotter).HorizontalAxis;

			var lineCollection = new List<LineGraph>();

			var type = ((SelectChartParameter) e).ChartType;

			// A chart type with no case here adds no lines, so the plotter is left empty once
			// cleared.
			switch (type)
			{
				// Ads blocked
				case ChartType.Antibanner:
					// The single ad line uses the first pen, matching the first line of the other
					// charts.
					lineCollection.Add(GetLine(statistics, Resources.StatisticsViewAdsBlocked, _statisticPen[0], x => x.AdsBlockedCount, dateAxis));
					break;

				// Traffic
				case ChartType.Traffic:
					// Byte counters are divided by 1024d to plot kilobytes in floating point, e.g.
					// 3072 bytes plots as 3.0 rather than truncating.
					lineCollection.Add(GetLine(statistics, Resources.StatisticsViewInputTraffic, _statisticPen[0], x => x.BandwidthIn/1024d, dateAxis));
					lineCollection.Add(GetLine(statistics, Resources.StatisticsViewOutputTraffic, _statisticPen[1], x => x.BandwidthOut/1024d, dateAxis));
					lineCollection.Add(GetLine(statistics, Resources.StatisticsViewSavedTraffic, _statisticPen[2], x => x.BandwidthSaved/1024d, dateAxis));
					break;

				// Phishing protection
				case ChartType.Antiphishing:
					lineCollection.Add(GetLine(statistics, Resources.StatisticsViewPhishingSiteBlocked, _statisticPen[0], x => x.PhishingSitesBlockedCount, dateAxis));
					// Page views share the phishing chart with checked URLs, so the two lines can
					// be compared against each other.
					lineCollection.Add(GetLine(statistics, Resources.StatisticsViewPageViews, _statisticPen[1], x => x.PageViewsCount, dateAxis));
					lineCollection.Add(GetLine(statistics, Resources.StatisticsViewVerifiedPages, _statisticPen[2], x => x.UrlsCheckedCount, dateAxis));
					break;

				// Parental control
				case ChartType.Parental_Control:
					lineCollection.Add(GetLine(statistics, Resources.StatisticsViewMetrikAdultResourcesBlocked, _statisticPen[0],
						x => x.AdultRequestBlocked, dateAxis));
					lineCollection.Add(GetLine(statistics, Resources.StatisticsViewMetrikWebPageChecked, _statisticPen[1],
						x => x.PageViewsCount, dateAxis));
					lineCollection.Add(GetLine(statistics, Resources.StatisticsViewMetrikExecutableDownloadBlocked, _statisticPen[2],
						x => x.ExecutableBlocked, dateAxis));
					break;
			}

			((Plotter) ((SelectChartParameter) e).ChartPlotter).Children.AddMany<IPlotterElement>(lineCollection);
			((Plotter2D)((SelectChartParameter)e).ChartPlotter).FitToView();
		}

		#region Properties to binding

		/// <summary>
		/// Statistics chart type
		/// </summary>
		public int SelectedChartType { get; set; }

		/// <summary>
		/// Statistics chart period
		/// </summary>
		public int SelectedChartPeriod { get; set; }

		#endregion

		#region Private fields

		/// <summary>
		/// Field that represents "Select chart" command
		/// </summary>
		private ICommand _selectChartCommand;

		/// <summary>
		/// Field that represents "Reset statistics" command
		/// </summary>
		private ICommand _resetStatisticsCommand;

		#endregion
	}
}
