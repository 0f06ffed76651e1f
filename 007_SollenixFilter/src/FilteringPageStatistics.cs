/*
 * Accumulates per-page filtering times and renders them as HTML comment lines. Overall time runs
 * from construction until Dispose stops the stopwatch; collapse, content-filter and named custom
 * timers sum tick counts passed in by callers and print as whole milliseconds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace Sollenix.Filter
{
    public class FilteringPageStatistics : IDisposable
    {
        private readonly Stopwatch m_FilteringStopwatch;

        private long m_CollapseRulesTime;
        private long m_ContentFilterTime;

        private Dictionary<string, long> m_CustomTimers;

        public FilteringPageStatistics()
        {
            m_FilteringStopwatch = Stopwatch.StartNew();
        }

        public void AddCollapseTime(long ticks)
        {
            m_CollapseRulesTime += ticks;
        }

        public void AddContentFilterTime(long ticks)
        {
            m_ContentFilterTime += ticks;
        }

        public void AddCustomTimerTime(string timerName, long ticks)
        {
            // Reading CustomTimers creates the dictionary on first use, so the direct field write
            // below never meets a null field.
            if (!CustomTimers.ContainsKey(timerName))
            {
                m_CustomTimers[timerName] = 0;
            }
            CustomTimers[timerName] += ticks;
        }

		private Dictionary<string, long> CustomTimers
		{
			get { return m_CustomTimers ?? (m_CustomTimers = new Dictionary<string, long>()); }
		}

		public override string ToString()
		{
			var builder = new StringBuilder();
			builder.AppendFormat("<!-- Overall parsing time: {0} ms -->\r\n", m_FilteringStopwatch.ElapsedMilliseconds);
			// Integer division truncates, so 25,000 ticks at 10,000 ticks per ms prints 2 ms.
			builder.AppendFormat("<!-- Collapse rules time: {0} ms -->\r\n", m_CollapseRulesTime / TimeSpan.TicksPerMillisecond);
			builder.AppendFormat("<!-- Content filer time: {0} ms -->\r\n", m_ContentFilterTime / TimeSpan.TicksPerMillisecond);

			// Checks the field rather than the property, so no dictionary is created when no
			// custom timer was ever added.
			if (m_CustomTimers != null)
			{
				foreach (KeyValuePair<string, long> timerPair in m_CustomTimers)
				{
					builder.AppendFormat("<!-- {0} timer time: {1} ms -->\r\n", timerPair.Key, timerPair.Value / TimeSpan.TicksPerMillisecond);
				}
			}

			return builder.ToString();
		}

        public void Dispose()
        {
            m_FilteringStopwatch.Stop();
        }
    }
}
