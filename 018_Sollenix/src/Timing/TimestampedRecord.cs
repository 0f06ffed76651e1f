/*
 * Pairs an unsigned tick count with a record payload value.
 */
namespace Timing;

internal struct TimestampedRecord
{
    public uint Ticks;

    public Payloads.RecordPayload Payload;
}
