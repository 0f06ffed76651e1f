namespace SolleNix.Utils.Base.Logging;

/// <summary>
/// The log levels under the name callers compare Logger.Level with.
/// </summary>
public static class Level
{
    public const LogLevel Trace = LogLevel.Trace;
}
