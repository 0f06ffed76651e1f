/*
 * Launcher entry point that either starts the main application or passes a message to an instance
 * that is already running. With no arguments it checks a named singleton mutex. If the mutex is
 * held, it asks the running window to show itself; otherwise it starts the main executable. With
 * exactly two arguments, the first picks a handler from the command map and the second is passed
 * to that handler. Any other argument count, or an unknown command, prints usage. File logging is
 * set up before any of this.
 */
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Logging.TraceListeners;
using SolleNix.Utils.Ipc;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Sollenix.Launcher.Utils;
using static Sollenix.Launcher.Constants;

namespace Sollenix.Launcher;

internal class Program
{
    /// <summary>
    /// Keys are matched exactly with the default case-sensitive comparer. Only the custom protocol
    /// command is mapped.
    /// </summary>
    private static readonly Dictionary<string, Action<string>> COMMAND_HANDLERS_MAP = new()
    {
        [ARG_CUSTOM_PROTOCOL] = ExecuteCustomProtocolCommand
    };

    [STAThread]
    private static void Main(string[] args)
    {
        // Must come first: until it runs, Logger writes to the no-op default listener, so earlier
        // messages would be lost. It also deletes old files in the launcher log folder.
        SetLoggerPreferences();

        if (args.Length == 0)
        {
            HandleLauncherMode();

            return;
        }

        // One argument, or three or more, falls through to usage; for example, /customProtocol
        // with nothing after it prints usage.
        if (args.Length == 2)
        {
            HandleCliMode(args);

            return;
        }

        PrintUsage();
    }

    private static void SetLoggerPreferences()
    {
        var logDirectoryPath = Locations.LauncherLogDirectory;

        Logger.SetCustomListener(
            new SimpleFileTraceListener(
                LAUNCHER_LOG_FILE_BASE_NAME,
                logDirectoryPath,
                MAX_LOG_FILES_COUNT));

        Logger.Level = LogLevel.Verbose;
    }

    private static void HandleLauncherMode()
    {
        // A failed mutex check counts as not running, so the launcher then tries to start a new
        // instance.
        if (IsOtherInstanceRun())
        {
            SendMessageToRunningInstance(SHOW_SOLLENIX_WINDOW);

            return;
        }

        TryStartMainApp();
    }

    private static void HandleCliMode(string[] args)
    {
        var command = args[0];

        if (!COMMAND_HANDLERS_MAP.TryGetValue(command, out var handler))
        {
            Logger.Info("Invalid command \"{0}\"", command);
            PrintUsage();

            return;
        }

        var commandArguments = args[1];

        handler(commandArguments);
    }

    /// <summary>
    /// If application was launched via ARG_CUSTOM_PROTOCOL
    /// </summary>
    private static void ExecuteCustomProtocolCommand(string args)
    {
        Logger.Info("Execute custom protocol command with args: {0}", args);

        // For example, args "x=1" becomes "CUSTOM_PROTOCOL_MESSAGE x=1", with the command name and
        // the argument separated by a single space.
        var message = string.Format(CUSTOM_PROTOCOL_MESSAGE_TEMPLATE, args);

        // The bool result is not checked here; SendStringMessage logs a missing handle or error
        // itself.
        SendMessageToRunningInstance(message);

        Logger.Info("Message was successfully sent.");
    }

    private static void TryStartMainApp()
    {
        try
        {
            var processStartInfo = new ProcessStartInfo();
            processStartInfo.FileName = Locations.MainAppPath;
            processStartInfo.UseShellExecute = true;

            // Disposing releases only the Process object; the started application keeps running.
            using (Process.Start(processStartInfo))
            {
            }

            Logger.Info("Started main application");
        }
        catch (Exception ex)
        {
            Logger.Error("Failed to start main application: {0}", ex);
        }
    }

    private static bool IsOtherInstanceRun()
    {
        try
        {
            var clientSingletonMutexExists = IpcUtils.IsSingletonMutexExists(CLIENT_MUTEX_ID);

            Logger.Verbose("Singleton mutex check result: {0}", clientSingletonMutexExists);

            if (!clientSingletonMutexExists)
                return false;

            Logger.Info("Other instance is running");

            return true;
        }
        catch (Exception exception)
        {
            Logger.Error("IsOtherInstanceRun exception: {0}", exception);
            return false;
        }
    }

    private static void SendMessageToRunningInstance(string message)
    {
        WindowsNativeUtils.SendStringMessage(message);
    }

    private static void PrintUsage()
    {
        var usageBuilder = new StringBuilder();
        usageBuilder.AppendLine();
        usageBuilder.AppendLine("Usage:");
        usageBuilder.AppendLine("Without arguments - Send a message to activate main window:");
        usageBuilder.AppendLine($"{ARG_CUSTOM_PROTOCOL} - Send a message via custom protocol");
        usageBuilder.AppendLine();

        Console.WriteLine(usageBuilder.ToString());
    }
}
