/*
 * Declares one call that records a TelemetryEvent.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface ITelemetryService
	{
		EmptyValue RecordEvent(TelemetryEvent obj);
	}
}
