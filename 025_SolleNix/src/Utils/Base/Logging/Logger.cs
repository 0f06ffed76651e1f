using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using SolleNix.Utils.Base.Logging.TraceListeners;

namespace SolleNix.Utils.Base.Logging;

/// <summary>
/// Global logger class
/// </summary>
public static class Logger
{
    /// <summary>
    /// Starts as a listener that discards output until SetCustomListener replaces it.
    /// </summary>
    private static ITraceListener m_Logger;
    private static readonly string DOMAIN_NAME = AppDomain.CurrentDomain.FriendlyName;
    private static LogLevel m_LogLevel = LogLevel.Verbose;
    private static bool m_InvalidState = false;
    private static readonly object SET_LOGGER_SYNC = new();

    /// <summary>
    /// A failure to build the default listener marks the logger invalid, so TraceLine stops
    /// writing.
    /// </summary>
    static Logger()
    {
        try
        {
            m_Logger = new TraceListeners.DefaultTraceListener();
        }
        catch(Exception ex)
        {
            SwitchToInvalidState(ex);
        }

        // Registered once per AppDomain, so unhandled exceptions are logged and flushed before the
        // process ends.
        AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
    }

    /// <summary>
    /// The log files a support report gathers. Their names are not in the first commit, so they are null.
    /// </summary>
    public static string AsyncLogName => null;

    public static string NewAsyncLogName => null;

    public static string BeforeRestartLogName => null;

    public static string LogPartName => null;

    public static void SetCustomListener(ITraceListener listener)
    {
        // The lock only orders concurrent replacements; readers use m_Logger without it.
        lock (SET_LOGGER_SYNC)
        {
            m_Logger = listener;
        }
    }

    public static LogLevel Level
    {
        get => m_LogLevel;
        set
        {
            m_LogLevel = value;
            // Passed on so the listener can size its files for the level, e.g. a larger limit for
            // Verbose.
            m_Logger.Level = m_LogLevel;
        }
    }

    public static void Trace(
        string message,
        params object[] args)
    {
        if (m_LogLevel < LogLevel.Trace)
            return;

        // An empty args array becomes null, so FormatMessage returns the message as is without
        // string.Format.
        TraceLine(LogLevel.Trace, FormatMessage(message, args.Any() ? args : null));
    }

    public static void Verbose(string message)
    {
        if (m_LogLevel < LogLevel.Verbose)
            return;

        TraceLine(LogLevel.Verbose, FormatMessage(message));
    }

    public static void LogException(Exception exception, string errorMessageTemplate)
    {
        // The exception type name fills {0} of the template, and the full exception is logged only
        // at Verbose.
        QuietWarn(exception, errorMessageTemplate, exception.GetType().Name);
    }

    public static void Verbose(
        string message,
        params object[] args)
    {
        if (m_LogLevel < LogLevel.Verbose)
            return;

        TraceLine(LogLevel.Verbose, FormatMessage(message, args));
    }

    public static void Info(
        string message,
        params object[] args)
    {
        if (m_LogLevel < LogLevel.Info)
            return;

        TraceLine(LogLevel.Info, FormatMessage(message, args));
    }

    public static void Warn(
        string message,
        params object[] args)
    {
        if (m_LogLevel < LogLevel.Warning) 
            return;

        TraceLine(LogLevel.Warning, FormatMessage(message, args));
    }

    /// <summary>
    /// Use this method to log non-critical issues, when the application falls back to some backup action because of error
    /// </summary>
    /// <param name="ex">Detailed exception</param>
    /// <param name="message">Short WARN message</param>
    /// <param name="args">Optional format arguments for the WARN message</param>
    public static void QuietWarn(Exception ex, string message, params object[] args)
    {
        // The warning comes first so the short message stays readable, with the detail on the next
        // line.
        Warn(message, args);
        Verbose("... due to the happened error {0}", ex);
    }

    public static void Error(
        string message,
        params object[] args)
    {
        if (m_LogLevel < LogLevel.Error)
            return;

        TraceLine(LogLevel.Error, FormatMessage(message, args));
        // Errors are flushed at once so they survive a crash that follows.
        Flush();
    }

    /// <summary>
    /// Always writes to the log, even if the LogLevel==OFF
    /// </summary>
    /// <param name="message"></param>
    /// <param name="args"></param>
    public static void Fatal(
        string message,
        params object[] args)
    {
        // No level check, so this is written even when the level is Off.
        TraceLine(LogLevel.Error, FormatMessage(message, args));
        Flush();
    }

    public static void Flush()
    {
        try
        {
            m_Logger.Flush();
        }
        catch (Exception ex)
        {
            // Goes through TraceLine rather than Error to avoid calling Flush again from inside
            // Flush.
            TraceLine(LogLevel.Error, FormatMessage("Exception during flush process: ", ex.Message));
        }
    }

    #region Logging methods

    /// <summary>
    /// Performs action with logging method name automatically.
    /// </summary>
    /// <param name="action">Some action to perform.</param>
    /// <param name="messageOnException">Message which would be shown in log to WARN.</param>
    /// <param name="explicitTypeName">Explicit type name to insert to log messages in Info and Error messages be code generated method name.</param>
    /// <param name="callingMethodName">Calling method name.</param>
    /// <param name="callerPath">Full path to caller.</param>
    public static void LogMethodNameWrapper(Action action, string messageOnException, string? explicitTypeName = null, [CallerMemberName] string? callingMethodName = null, [CallerFilePath] string? callerPath = null)
    {
        try
        {
            InfoBeforeCall(explicitTypeName, callingMethodName, callerPath);
            action();
            InfoAfterCall(explicitTypeName, callingMethodName, callerPath);
        }
        catch (Exception ex)
        {
            Error("{0}: {1}. Error:{2}", callingMethodName, messageOnException, ex);
            // Rethrown after logging, so callers still see the failure with its stack intact.
            throw;
        }
    }

    /// <summary>
    /// For simple logging purposes.
    /// For example, on function entry Logger.InfoBeforeCall();
    /// On function exit, Logger.InfoAfterCall();
    /// Act as alias for:<code>Logger.Info("{0}: Start", callingMethodName)</code> or <code>Logger.Info("{0}: Stop", callingMethodName)</code>
    /// </summary>
    /// <param name="explicitTypeName"></param>
    /// <param name="callingMethodName"></param>
    /// <param name="callerPath"></param>
    public static void InfoBeforeCall(string? explicitTypeName = null, [CallerMemberName] string? callingMethodName = null, [CallerFilePath] string? callerPath = null)
    {
        SetFullMethodNameIfNeeded(callerPath, ref callingMethodName, explicitTypeName);
        Info("{0}: Start", callingMethodName);
    }

    /// <summary>
    /// For simple logging purposes.
    /// For example, on function entry Logger.InfoBeforeCall();
    /// On function exit, Logger.InfoAfterCall()};
    /// Act as alias for:<code>Logger.Info("{0}: Start", callingMethodName)</code> or <code>Logger.Info("{0}: Stop", callingMethodName)</code>
    /// </summary>
    /// <param name="explicitTypeName"></param>
    /// <param name="callingMethodName"></param>
    /// <param name="callerPath"></param>
    public static void InfoAfterCall(string? explicitTypeName = null, [CallerMemberName] string? callingMethodName = null, [CallerFilePath] string? callerPath = null)
    {
        SetFullMethodNameIfNeeded(callerPath, ref callingMethodName, explicitTypeName);
        Info("{0}: Stop", callingMethodName);
    }

    /// <summary>
    /// Logs the start of a call with the tag of the side it goes to (the UI's service calls name the service)
    /// </summary>
    public static void InfoBeforeCall(string message, string logTag)
    {
        Info("[{0}] {1}: Start", logTag, message);
    }

    /// <summary>
    /// Logs the end of a call with the tag of the side it went to
    /// </summary>
    public static void InfoAfterCall(string message, string logTag)
    {
        Info("[{0}] {1}: Stop", logTag, message);
    }

    /// <summary>
    /// Tries to cast "calling method name" to format "className#methodName".
    ///If caller class name is set, it has the highest priority.
    ///Else returns caller file name as className (doesn't work with multiple classes in file).
    /// </summary>
    /// <param name="callerPath">Path to caller filr.</param>
    /// <param name="callingMethodName">Calling method name.</param>
    /// <param name="explicitTypeName">Explicit class name.</param>
    private static void SetFullMethodNameIfNeeded(string? callerPath, ref string? callingMethodName, string? explicitTypeName = null)
    {
        // && binds tighter than ||, so a null callerPath returns early whatever the other
        // arguments hold.
        if (string.IsNullOrEmpty(explicitTypeName) && callingMethodName == null || callerPath == null)
        {
            return;
        }

        // With no explicit type, the file name is used, e.g. "Program.cs" and "Main" give
        // "Program.Main".
        callingMethodName = (explicitTypeName ?? Path.GetFileNameWithoutExtension(callerPath)) + "." + callingMethodName;
    }

    /// <summary>
    /// Log message about instance creation process starting. If instance is null, nothing will be logged.
    /// </summary>
    /// <param name="classInstance">Instance of created class for which process just started.</param>
    public static void InfoStartCreating<T>(T classInstance) where T: class
    {
#pragma warning disable S2259
        if (classInstance == null)
        {
            return;
        }
#pragma warning restore S2259

        Info("Start creating the \"{0}\" instance", typeof(T).Name);
    }

    /// <summary>
    /// Log message about instance creation process completing. If instance is null, nothing will be logged.
    /// </summary>
    /// <param name="classInstance">Instance of created class for which process is completed.</param>
    public static void InfoCompleteCreating<T>(T classInstance) where T : class
    {
#pragma warning disable S2259
        if (classInstance == null)
        {
            return;
        }
#pragma warning restore S2259

        Info("Creating the \"{0}\" instance has been completed successfully", typeof(T).Name);
    }
    #endregion

    #region Private functions
    /// <summary>
    /// Walks the InnerException chain, indenting each level by four more spaces than the one before
    /// it.
    /// </summary>
    private static string FormatException(Exception ex)
    {
        var sb = new StringBuilder();
        var e = ex;
        var level = 0;
        while (e != null)
        {
            AppendIntend(level, sb);
            sb.AppendFormat("{0}: {1}\r\n", e.GetType().FullName, e.Message);

            if (!string.IsNullOrEmpty(e.Source))
            {
                AppendIntend(level, sb);
                sb.AppendFormat("Source: {0}\r\n", e.Source);
            }

            if (!string.IsNullOrEmpty(e.HelpLink))
            {
                AppendIntend(level, sb);
                sb.AppendFormat("Help link: {0}\r\n", e.HelpLink);
            }

            if (e.Data.Count > 0)
            {
                foreach (var key in e.Data.Keys)
                {
                    AppendIntend(level, sb);
                    sb.AppendFormat("Data key {0}: {1}\r\n", key, e.Data[key]);
                }
            }

            AppendIntend(level, sb);
            sb.AppendFormat("Stack trace: {0}\r\n\r\n", e.StackTrace);

            level++;
            e = e.InnerException;
        }

        return sb.ToString();
    }

    private static void AppendIntend(int count, StringBuilder sb)
    {
        for (var i = 0; i < count; i++)
        {
            sb.Append("    ");
        }
    }

    private static string FormatMessage(
        string message,
        params object[] args)
    {
        try
        {
            if (args == null || args.Length == 0)
            {
                return message;
            }

            // Exceptions are replaced in the caller's array by their full text; the array is
            // changed in place.
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] is Exception)
                {
                    args[i] = FormatException(args[i] as Exception);
                }
            }

            return string.Format(message, args);
        }
        catch (Exception ex)
        {
            // A bad template or argument count is logged and the raw template is returned, so
            // logging never throws.
            Fatal("Cannot format message: {0}:{1}", message, ex);
            return message;
        }
    }

    private static void TraceLine(LogLevel level, string message)
    {
        var sMessage = string.Empty;

        // Skips this frame and the public logging method, naming the type of the method that
        // called it.
        var callingMethodName = new StackTrace(1).GetFrame(1)?.GetMethod()?.ReflectedType?.Name;

        try
        {
            sMessage = string.Format(
                "{0}, {1}, {2}, {3}, {4:dd.MM.yyyy H:mm:ss.fff}, {5}",
                level.ToString().ToUpper(),
                DOMAIN_NAME,
                callingMethodName,
                Thread.CurrentThread.ManagedThreadId,
                DateTime.Now,
                message);

            // from fatal handler
            if (m_InvalidState) return;

            m_Logger.WriteLine(sMessage);
        }
        catch (Exception ex)
        {
            // A write failure sets the invalid flag, which stops all later writes for the process.
            SwitchToInvalidState(ex);
        }
    }

    #region Event Handlers

    /// <summary>
    /// Process the failures of the current instance of the Logger class: filesystem error, wrong cultireInfo or
    /// other errors.
    /// Sends the error message directly to the event log using EventLog.WriteEntry static method.
    /// Sets the flag in order to avoid further writing to the log file.
    /// </summary>
    /// <param name="ex"></param>
    private static void SwitchToInvalidState(Exception ex)
    {
        try
        {
            m_InvalidState = true;
            // The event source must be registered beforehand; if not, the catch below writes to
            // the console instead.
            EventLog.WriteEntry("Sollenix",
                "Switching logger to invalid state because of " + FormatException(ex),
                EventLogEntryType.Error);
        }
        catch (Exception e)
        {
            Console.WriteLine("Cannot event write to event log: {0}, source={1}", FormatException(e),
                FormatException(ex));
        }
    }

    private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        Fatal("Unhandled exception event raised. Sender={0} Exception={1}", sender, e.ExceptionObject);
        Flush();
    }

    /// <summary>
    /// Handles First-chance exceptions and writes a message to the log.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    private static void OnFirstTimeException(object? sender, FirstChanceExceptionEventArgs eventArgs)
    {
        // So many ProtocolViolationExceptions throwing by System.Net.HttpWebRequest.
        if (eventArgs.Exception is ProtocolViolationException or TimeoutException)
            return;

        Warn("First chance exception event raised. Sender={0} Exception={1}", sender, eventArgs.Exception);
    }
    #endregion

    #endregion
}
