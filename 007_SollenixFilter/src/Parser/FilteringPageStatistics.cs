/*
 * Collects timing for filtering one page. The start time is taken as DateTime ticks when the
 * object is built. Named timers add up the tick counts passed to the four Add methods, in a
 * dictionary created on first use. ToString writes HTML comments giving the overall time since
 * creation and each timer, all in milliseconds. Dispose does nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Sollenix.Filter.Parser
{
    public class FilteringPageStatistics : IDisposable
    {
        private const string COLLAPSE_TIMER = "Collapse rules";
        private const string CONTENT_FILTER_TIMER = "Content rules";
        private const string CONTENT_INJECTION_TIMER = "Content injection";
        private const string PROCESS_REQUEST_TIMER = "Process request";

        /// <summary>
        /// DateTime ticks are 100 ns, so 10,000 ticks make one millisecond, the divisor used in
        /// ToString.
        /// </summary>
        private readonly long m_StartTicks;
        private Dictionary<string, long> m_CustomTimers;

        public long StartTicks
        {
            get { return m_StartTicks; }
        }

        public long ProcessRequestElapsedTicks
        {
            get
            {
                long ticks;
                // TryGetValue leaves ticks at 0 when the timer was never added; reading through
                // CustomTimers also creates the dictionary.
                CustomTimers.TryGetValue(PROCESS_REQUEST_TIMER, out ticks);
                return ticks;
            }
        }

        public FilteringPageStatistics()
        {
            m_StartTicks = DateTime.Now.Ticks;
        }

        public void AddCollapseTime(long ticks)
        {
            AddCustomTimerTime(COLLAPSE_TIMER, ticks);
        }

        public void AddContentFilterTime(long ticks)
        {
            AddCustomTimerTime(CONTENT_FILTER_TIMER, ticks);
        }

        public void AddContentInjectionTime(long ticks)
        {
            AddCustomTimerTime(CONTENT_INJECTION_TIMER, ticks);
        }

        public void AddProcessRequestTime(long ticks)
        {
            AddCustomTimerTime(PROCESS_REQUEST_TIMER, ticks);
        }

        private void AddCustomTimerTime(string timerName, long ticks)
        {
            if (!CustomTimers.ContainsKey(timerName))
            {
                // Writing to the field directly works because the CustomTimers call in the check
                // above has already created the dictionary.
                m_CustomTimers[timerName] = 0;
            }

            // Adding 5,000 ticks and then 25,000 leaves 30,000 ticks, shown as 3 ms.
            CustomTimers[timerName] = CustomTimers[timerName] + ticks;
        }

        private Dictionary<string, long> CustomTimers
        {
            get { return m_CustomTimers ?? (m_CustomTimers = new Dictionary<string, long>()); }
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            long elapsedTicks = DateTime.Now.Ticks - m_StartTicks;
            // Integer division truncates, so 15,999 ticks show as 1 ms.
            builder.AppendFormat("<!-- Overall parsing time: {0} ms -->\r\n", elapsedTicks/10000);

            // Reads the field, not the property, so ToString does not create the dictionary; with
            // no timers added, only the overall line is written.
            if (m_CustomTimers != null)
            {
                foreach (var pair in m_CustomTimers)
                {
                    builder.AppendFormat("<!-- {0} timer: {1} ms -->\r\n", pair.Key, pair.Value/10000);
                }
            }

            return builder.ToString();
        }

        public void Dispose()
        {
        }
    }
}
