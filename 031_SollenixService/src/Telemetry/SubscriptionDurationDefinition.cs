/*
 * Immutable pair of a day threshold and a duration label. TelemetryService picks the first one
 * whose Threshold is at least the license's days left.
 */
namespace Sollenix.Service.Telemetry
{
    public class SubscriptionDurationDefinition
    {
        public int Threshold
        {
            get { return _thresholdDays; }
        }
        public string Duration
        {
            get { return _duration; }
        }

        public SubscriptionDurationDefinition(int thresholdDays, string duration)
        {
            _thresholdDays = thresholdDays;
            _duration = duration;
        }

        private readonly int _thresholdDays;
        private readonly string _duration;
    }
}
