namespace SolleNix.Utils.Base.Logging;

using System;

/// <summary>
/// Logger.QuietWarn in the extension form the service's callers write (ex.QuietWarn(message)).
/// </summary>
public static class LoggerExtensions
{
    public static void QuietWarn(this Exception ex, string message, params object[] args) => Logger.QuietWarn(ex, message, args);
}
