/*
 * Writes timestamped log lines to daily files in the temp directory, or in a custom folder,
 * through one shared FileLogTraceListener, and drops messages below the chosen trace level. Each
 * public log method checks the level, builds its text with FormatMessage (which expands exception
 * arguments with FormatException), then hands it to TraceLine. Any setup or write error sets the
 * shared invalid-state flag, after which TraceLine stops writing. The static constructor also
 * hooks the app domain's unhandled-exception event so crashes are logged and flushed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Sollenix.Commons.Files;
using Microsoft.VisualBasic.Logging;

namespace Sollenix.Commons.Utils
{
    public static class Logger
    {
        /// <summary>
        /// Log size cap used while Level is Verbose.
        /// </summary>
        private const long MAX_VERBOSE_LOG_SIZE = 2147483648; // 2 Gb

        /// <summary>
        /// Log size cap used for every level other than Verbose.
        /// </summary>
        private const long DEFAULT_LOG_SIZE = 10485760; // 10 Mb

        private static readonly FileLogTraceListener LOGGER = new FileLogTraceListener();

        private static readonly string PROCESS_NAME;

        /// <summary>
        /// Starts at Verbose, but MaxSize is only changed when Level is assigned, so the initial
        /// value leaves the listener's own size limit in place.
        /// </summary>
        private static TraceLevel m_TraceLevel = TraceLevel.Verbose;

        /// <summary>
        /// Once set, it stays set, and TraceLine writes nothing more.
        /// </summary>
        private static bool m_InvalidState = false;

        static Logger()
        {
            PROCESS_NAME = Process.GetCurrentProcess().ProcessName;

            try
            {
                // Setup errors here mark the logger invalid instead of escaping the type
                // initializer.
                LOGGER.Append = true;
                LOGGER.Location = LogFileLocation.TempDirectory;
                LOGGER.LogFileCreationSchedule = LogFileCreationScheduleOption.Daily;
            }
            catch (Exception e)
            {
                SwitchToInvalidState(e);
            }

            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        }

        public static TraceLevel Level
        {
            get
            {
                return m_TraceLevel;
            }

            set
            {
                // Uses TraceLevel's numeric order (Off < Error < Warning < Info < Verbose); the
                // log methods compare against it.
                m_TraceLevel = value;
                if (m_TraceLevel == TraceLevel.Verbose)
                {
                    MaxSize = MAX_VERBOSE_LOG_SIZE;
                }
                else
                {
                    MaxSize = DEFAULT_LOG_SIZE;
                }
            }
        }

        public static String Location
        {
            get
            {
                return LOGGER.CustomLocation;
            }
            set
            {
                try
                {
                    // Switches the listener to the custom folder before setting its path; a
                    // failure here invalidates the logger.
                    LOGGER.Location = LogFileLocation.Custom;
                    LOGGER.CustomLocation = value;
                }
                catch (Exception e)
                {
                    SwitchToInvalidState(e);
                }
            }
        }

        public static bool AutoFlush
        {
            get
            {
                return LOGGER.AutoFlush;
            }
            set
            {
                LOGGER.AutoFlush = value;
            }
        }

        public static long MaxSize
        {
            get
            {
                return LOGGER.MaxFileSize;
            }
            set
            {
                LOGGER.MaxFileSize = value;
            }
        }

        public static String BaseFileName
        {
            get
            {
                return LOGGER.BaseFileName;
            }
            set
            {
                LOGGER.BaseFileName = value;
            }
        }

        /// <summary>
        /// Deletes every file in Location, not only log files, whose last write is more than
        /// storeDays whole days ago, e.g. with storeDays 3 a file 3.5 days old goes and one exactly
        /// 3.0 days old stays.
        /// </summary>
        public static void ClearLogs(int storeDays)
        {
            try
            {
                String[] files = Directory.GetFiles(Location);
                // Collects names first and deletes afterwards, so one undeletable file is only
                // logged at Verbose and the rest are still tried.
                var logFilesToDelete = new List<String>();

                foreach (String filename in files)
                {
                    // Delete all logs older than storeDays
                    if ((DateTime.Now.Subtract(FileUtils.GetFileLastWriteTime(filename)).TotalDays > storeDays))
                    {
                        logFilesToDelete.Add(filename);
                    }
                }

                foreach (String fileName in logFilesToDelete)
                {
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch (Exception e)
                    {
                        Verbose("Cannot delete {0} due to {1}", fileName, e.Message);
                    }
                }
            }
            catch (Exception e)
            {
                // Covers a failure to list the folder.
                Warn("Error while clearing logs {0}", e);
            }
        }

        /// <summary>
        ///  Trace logging method which writes message with Verbose level
        /// </summary>
        /// <param name="message">
        ///  Trace message
        /// </param>
        public static void Verbose(string message)
        {
            if (m_TraceLevel < TraceLevel.Verbose)
            {
                return;
            }

            // The message is not run through String.Format here, so braces in it are written as
            // they are.
            TraceLine(TraceLevel.Verbose, FormatMessage(message));
        }

        /// <summary>
        ///  Trace logging method which writes message with Verbose level
        /// </summary>
        /// <param name="message">
        ///  Trace message
        /// </param>
        /// <param name="args">
        ///  Message arguments
        /// </param>
        public static void Verbose(string message, params object[] args)
        {
            if (m_TraceLevel < TraceLevel.Verbose)
            {
                return;
            }

            TraceLine(TraceLevel.Verbose, FormatMessage(message, args));
        }

        /// <summary>
        /// Trace logging method which writes message with Info level.
        /// </summary>
        /// <param name="message">
        /// Trace message.
        /// </param>
        /// <param name="args">
        /// Message arguments.
        /// </param>
        public static void Info(string message, params object[] args)
        {
            if (m_TraceLevel < TraceLevel.Info)
            {
                return;
            }

            TraceLine(TraceLevel.Info, FormatMessage(message, args));
        }

        /// <summary>
        /// Trace logging method which writes message with Warn level.
        /// </summary>
        /// <param name="message">
        /// Trace message.
        /// </param>
        /// <param name="args">
        /// Message arguments.
        /// </param>
        public static void Warn(string message, params object[] args)
        {
            if (m_TraceLevel < TraceLevel.Warning)
            {
                return;
            }

            TraceLine(TraceLevel.Warning, FormatMessage(message, args));
        }

        /// <summary>
        /// Trace logging method which writes message with Error level.
        /// </summary>
        /// <param name="message">
        /// Trace message.
        /// </param>
        /// <param name="args">
        /// Message arguments.
        /// </param>
        public static void Error(string message, params object[] args)
        {
            // Skipped only when Level is Off.
            if (m_TraceLevel < TraceLevel.Error)
            {
                return;
            }

            TraceLine(TraceLevel.Error, FormatMessage(message, args));

            // Flushes right away so errors reach disk even if the process dies soon after.
            Flush();
        }

        /// <summary>
        /// Trace logging method which writes message with Fatal level.
        /// </summary>
        /// <param name="message">
        /// Trace message.
        /// </param>
        /// <param name="args">
        /// Message arguments.
        /// </param>
        public static void Fatal(string message, params object[] args)
        {
            // Has no level check, so it writes even when Level is Off, with the prefix ERROR
            // because it uses that level.
            TraceLine(TraceLevel.Error, FormatMessage(message, args));

            Flush();
        }

        /// <summary>
        /// Flush current log with all buffered messages to disk
        /// </summary>
        public static void Flush()
        {
            LOGGER.Flush();
        }

        /// <summary>
        /// Logs the compile-time type T, not the instance's runtime type; a null instance logs
        /// nothing.
        /// </summary>
        public static void InfoStartCreating<T>(T classInstance) where T : class
        {
            if (classInstance == null)
            {
                return;
            }

            Info("Start creating the \"{0}\" instance", typeof(T).Name);
        }

        public static void InfoCompleteCreating<T>(T classInstance) where T : class
        {
            if (classInstance == null)
            {
                return;
            }

            Info("Creating the \"{0}\" instance has been completed successfully", typeof(T).Name);
        }

        /// <summary>
        /// Walks the InnerException chain, indenting each deeper exception by four more spaces: the
        /// outer one at 0, its inner one at 4, the next at 8.
        /// </summary>
        private static string FormatException(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            Exception exception = ex;
            int i = 0;

            while (exception != null)
            {
                AppendIntend(i, sb);
                sb.AppendFormat("{0}: {1}\r\n", exception.GetType().FullName, exception.Message);
                if (!String.IsNullOrEmpty(exception.Source))
                {
                    AppendIntend(i, sb);
                    sb.AppendFormat("Source: {0}\r\n", exception.Source);
                }

                if (!String.IsNullOrEmpty(exception.HelpLink))
                {
                    AppendIntend(i, sb);
                    sb.AppendFormat("Help link: {0}\r\n", exception.HelpLink);
                }

                if (exception.Data.Count > 0)
                {
                    foreach (var key in exception.Data.Keys)
                    {
                        AppendIntend(i, sb);
                        sb.AppendFormat("Data key {0}: {1}\r\n", key, exception.Data[key]);
                    }
                }

                AppendIntend(i, sb);
                // A blank line follows each exception's block.
                sb.AppendFormat("Stack trace: {0}\r\n\r\n", exception.StackTrace);

                exception = exception.InnerException;
                i++;
            }

            return sb.ToString();
        }

        private static void AppendIntend(int count, StringBuilder sb)
        {
            for (int i = 0; i < count; i++)
            {
                sb.Append("    ");
            }
        }

        /// <summary>
        /// Without arguments the text is returned as is; otherwise exception arguments are swapped
        /// in the caller's array for their full FormatException text before String.Format runs.
        /// </summary>
        private static string FormatMessage(string message, params object[] args)
        {
            try
            {
                if (args == null || args.Length == 0)
                {
                    return message;
                }

                int idx;
                for (idx = 0; idx < args.Length; idx++)
                {
                    if (args[idx] is Exception)
                    {
                        args[idx] = FormatException((Exception)args[idx]);
                    }
                }

                return String.Format(message, args);
            }
            catch (Exception e)
            {
                // On a bad format string or argument count, it logs the failure and falls back to
                // the raw message.
                Fatal("Cannot format message: {0}:{1}", message, e);
                return message;
            }
        }

        private static void TraceLine(TraceLevel level, String message)
        {
            String finalMessage = String.Empty;
            try
            {
                // Produces lines like "WARNING, <process>, <thread id>, day.month.year
                // H:mm:ss.fff, message".
                finalMessage = string.Format("{0}, {1}, {2}, {3:dd.MM.yyyy H:mm:ss.fff}, {4}",
                            level.ToString().ToUpper(),
                            PROCESS_NAME,
                            Thread.CurrentThread.ManagedThreadId,
                            DateTime.Now,
                            message);

                // Checked after formatting, so an invalid logger still pays the formatting cost
                // but writes nothing.
                if (m_InvalidState)
                {
                    return;
                }

                LOGGER.WriteLine(finalMessage);
            }
            catch (Exception e)
            {
                SwitchToInvalidState(e);
            }
        }

        /// <summary>
        /// Sets the flag before anything else so logging stops even if the event log write below
        /// fails; the console is the last fallback.
        /// </summary>
        private static void SwitchToInvalidState(Exception ex)
        {
            try
            {
                m_InvalidState = true;
                EventLog.WriteEntry("Sollenix",
                    String.Format("Switching logger to invalid state because of {0}", FormatException(ex)),
                    EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                Console.WriteLine("Cannot event write to event log: {0}, source={1}", FormatException(e), FormatException(ex));
            }
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Fatal already flushes; the extra Flush keeps the crash record on disk before the
            // process ends.
            Fatal("Unhandled exception event raised. Sender={0} Exception={1}", sender, e.ExceptionObject);

            Flush();
        }

        /// <summary>
        /// Logs first-chance exceptions as warnings, except protocol violations and timeouts.
        /// </summary>
        private static void OnFirstTimeException(object sender, System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs eventArgs)
        {
            if (eventArgs.Exception is System.Net.ProtocolViolationException || eventArgs.Exception is TimeoutException)
            {
                return;
            }

            Warn("First chance exception event raised. Sender={0} Exception={1}", sender, eventArgs.Exception);
        }
    }
}
