namespace SolleNix.Utils.Base.Logging;

using System;

/// <summary>
/// Logger.QuietWarn in the extension form the service's callers write (ex.QuietWarn(message)), and the
/// levels on a message text (message.Warn(args)), as 031's companies services write them.
/// </summary>
public static class LoggerExtensions
{
    public static void QuietWarn(this Exception ex, string message, params object[] args) => Logger.QuietWarn(ex, message, args);

    public static void Trace(this string message, params object[] args) => Logger.Trace(message, args);

    public static void Verbose(this string message, params object[] args) => Logger.Verbose(message, args);

    public static void Warn(this string message, params object[] args) => Logger.Warn(message, args);
}
