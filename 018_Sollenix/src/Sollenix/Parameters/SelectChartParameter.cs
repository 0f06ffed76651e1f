/*
 * Carries a chart type, a chart period and a chart plotter together as one value, using plain
 * read-write properties that do no checking or notification.
 */
using System.Runtime.CompilerServices;
using Sollenix.UI.Model;
using Microsoft.Research.DynamicDataDisplay;

namespace Sollenix.Parameters
{
    public class SelectChartParameter
    {
        private ChartType chartType;
        private ChartPeriod chartPeriod;
        private ChartPlotter chartPlotter;

        /// <summary>
        /// Leaves every field at its default, so ChartPlotter is null until it is set; callers fill
        /// the properties after construction.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SelectChartParameter()
        {
            // Do nothing
        }

        public ChartType ChartType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chartType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chartType = value; }
        }

        public ChartPeriod ChartPeriod
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chartPeriod; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chartPeriod = value; }
        }

        /// <summary>
        /// Holds a reference to the plotter instance, so whoever receives this parameter works on
        /// that same plotter.
        /// </summary>
        public ChartPlotter ChartPlotter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chartPlotter; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chartPlotter = value; }
        }
    }
}
