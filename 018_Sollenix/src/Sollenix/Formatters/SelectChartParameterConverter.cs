using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Sollenix.Parameters;
using Sollenix.UI.Model;

using Microsoft.Research.DynamicDataDisplay;

namespace Sollenix.Formatters
{
    /// <summary>
    /// Contains in internal for getting parameters
    /// </summary>
    internal class SelectChartParameterConverter : IMultiValueConverter
    {
        #region Public methods

        /// <summary>
        /// Conversion
        /// </summary>
        /// <param name="values">
        /// Values of convert
        /// </param>
        /// <param name="targetType">
        /// Type for convert
        /// </param>
        /// <param name="parameter">
        /// Parameter for convert
        /// </param>
        /// <param name="culture">
        /// Language convert
        /// </param>
        /// <returns>
        /// Return string or value for this converter
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var chartParameter = new SelectChartParameter();
            // The first value must be a ChartPlotter or null; any other type throws
            // InvalidCastException.
            chartParameter.ChartPlotter = (ChartPlotter)values[0];

            // UnsetValue arrives while a binding has no value yet, so the type falls back to
            // Received. Otherwise the value must be a string naming a ChartType member, matched
            // case-sensitively, or Enum.Parse throws.
            chartParameter.ChartType = values[1] == DependencyProperty.UnsetValue ? ChartType.Received : (ChartType)Enum.Parse(typeof(ChartType), (string)values[1]);
            // Same rule as the type, with Hour as the fallback period.
            chartParameter.ChartPeriod = values[2] == DependencyProperty.UnsetValue ? ChartPeriod.Hour : (ChartPeriod)Enum.Parse(typeof(ChartPeriod), (string)values[2]);

            return chartParameter;
        }

        /// <summary>
        /// Convert back
        /// </summary>
        /// <param name="value">Values</param>
        /// <param name="targetTypes">Type values</param>
        /// <param name="parameter">Parameter</param>
        /// <param name="culture">Info</param>
        /// <returns>Return values</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { };
        }
        #endregion
    }
}
