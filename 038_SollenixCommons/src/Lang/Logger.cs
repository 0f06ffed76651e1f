/*
 * Writes leveled, timestamped text lines to daily log files through one shared
 * FileLogTraceListener, which the static constructor sets up once to append in the temp directory.
 * The public properties pass straight through to that listener, except Level, which only this
 * class reads. Each log method formats its message, expanding any Exception argument into an
 * indented chain, and TraceLine then prefixes level, process, thread and time. Error and Fatal
 * flush right away; ClearLogs removes old files from the folder that Location reports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Sollenix.Commons.Files;
using Microsoft.VisualBasic.Logging;

namespace Sollenix.Commons.Lang
{
    /// <summary>
    /// Logger based on FileLogTraceListener
    /// </summary>
    public static class Logger
    {
        private static readonly FileLogTraceListener LOGGER;
        private static readonly string PROCESS_NAME;
        /// <summary>
        /// TraceLevel runs Off=0, Error=1, Warning=2, Info=3, Verbose=4. With this default only
        /// Error, Info and Fatal calls are written; Warn needs Level at Warning or above, and
        /// Verbose needs Verbose.
        /// </summary>
        private static TraceLevel m_TraceLevel = TraceLevel.Error;

        static Logger()
        {
            LOGGER = new FileLogTraceListener();
            PROCESS_NAME = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            LOGGER.Append = true;
            LOGGER.Location = LogFileLocation.TempDirectory;
            LOGGER.LogFileCreationSchedule = LogFileCreationScheduleOption.Daily;
        }

        /// <summary>
        /// Gets or sets logging level
        /// </summary>
        public static TraceLevel Level
        {
            get { return m_TraceLevel; }
            set { m_TraceLevel = value; }
        }

        /// <summary>
        /// Gets or sets the location of the log file
        /// </summary>
        public static string Location
        {
            get { return LOGGER.CustomLocation; }
            set
            {
                // Setting a folder also switches the listener from the temp directory to Custom,
                // so the new value takes effect.
                LOGGER.Location = LogFileLocation.Custom;
                LOGGER.CustomLocation = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to flush the log buffer automatically.
        /// </summary>
        public static bool AutoFlush
        {
            get { return LOGGER.AutoFlush; }
            set { LOGGER.AutoFlush = value; }
        }

        /// <summary>
        /// Gets or sets the maximum allowed log file size.
        /// </summary>
        public static long MaxSize
        {
            get { return LOGGER.MaxFileSize; }
            set { LOGGER.MaxFileSize = value; }
        }

        /// <summary>
        /// Gets or sets the log file name without extension.
        /// </summary>
        public static string BaseFileName
        {
            get { return LOGGER.BaseFileName; }
            set { LOGGER.BaseFileName = value; }
        }

        /// <summary>
        /// Clears log files located at <see cref="Location"/> 
        /// that were created more than <param name="storeDays">storeDays</param>days ago
        /// </summary>
        /// <param name="storeDays">number of days</param>
        public static void ClearLogs(int storeDays)
        {
            try
            {
                string[] lfs = Directory.GetFiles(Location);
                var toBeDeleted = new List<string>();
                foreach (string fn in lfs)
                {
                    // Age is measured from the time FileUtils.GetFileLastWriteTime reports. With
                    // storeDays 7, a file last written 7.5 days ago gives 7.5 > 7 and is deleted;
                    // one at exactly 7.0 is kept.
                    if (DateTime.Now.Subtract(FileUtils.GetFileLastWriteTime(fn)).TotalDays > storeDays)
                    {
                        toBeDeleted.Add(fn);
                    }
                }
                foreach (string fileName in toBeDeleted)
                {
                    FileUtils.DeleteQuetly(fileName);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing or null folder, is swallowed here. The warning
                // itself is written only when Level is Warning or higher.
                Logger.Warn("Error while clearing logs {0}", ex);
            }
        }

        /// <summary>
        /// Verbose log message
        /// </summary>
        public static void Verbose(string message, params object[] args)
        {
            if (m_TraceLevel >= TraceLevel.Verbose)
            {
                TraceLine(TraceLevel.Verbose, FormatMessage(message, args));
            }
        }

        /// <summary>
        /// Info log message
        /// </summary>
        public static void Info(string message, params object[] args)
        {
            // Info is written whatever Level is, even Off.
            TraceLine(TraceLevel.Info, FormatMessage(message, args));
        }

        /// <summary>
        /// Warn log message
        /// </summary>
        public static void Warn(string message, params object[] args)
        {
            if (m_TraceLevel >= TraceLevel.Warning)
            {
                TraceLine(TraceLevel.Warning, FormatMessage(message, args));
            }
        }

        /// <summary>
        /// Error log message
        /// </summary>
        public static void Error(string message, params object[] args)
        {
            if (m_TraceLevel < TraceLevel.Error)
            {
                return;
            }
            TraceLine(TraceLevel.Error, FormatMessage(message, args));
            // Error lines are flushed at once so they reach the file even if the process ends
            // right after.
            Flush();
        }

        /// <summary>
        /// Fatal log message
        /// </summary>
        public static void Fatal(string message, params object[] args)
        {
            // Fatal skips the level check and is logged under the ERROR label.
            TraceLine(TraceLevel.Error, FormatMessage(message, args));
            Flush();
        }

        /// <summary>
        /// Fushes all buffered messages
        /// </summary>
        public static void Flush()
        {
            LOGGER.Flush();
        }

        private static string FormatException(Exception ex)
        {
            var result = new StringBuilder();
            Exception ex2 = ex;
            // Each inner exception is indented four more spaces: the outer one at 0, its
            // InnerException at 4, the next at 8.
            var intent = 0;
            while (ex2 != null)
            {
                AppendIntend(intent, result);
                result.AppendFormat("{0}: {1}\r\n", ex2.GetType().FullName, ex2.Message);
                if (!string.IsNullOrEmpty(ex2.Source))
                {
                    AppendIntend(intent, result); 
                    result.AppendFormat("Source: {0}\r\n", ex2.Source);
                }
                if (!string.IsNullOrEmpty(ex2.HelpLink))
                {
                    AppendIntend(intent, result);
                    result.AppendFormat("Help link: {0}\r\n", ex2.HelpLink);
                }
                if (ex2.Data.Count > 0)
                {
                    foreach (object key in ex2.Data.Keys)
                    {
                        AppendIntend(intent, result);
                        result.AppendFormat("Data key {0}: {1}\r\n", key, ex2.Data[key]);
                    }
                }
                AppendIntend(intent, result);
                // Each exception block ends with its stack trace and a blank line, which separates
                // it from the next one in the chain.
                result.AppendFormat("Stack trace: {0}\r\n\r\n", ex2.StackTrace);
                ex2 = ex2.InnerException;
                intent++;
            }
            return result.ToString();
        }

        private static void AppendIntend(int count, StringBuilder sb)
        {
            for (int i = 0; i < count; i++)
            {
                sb.Append("    ");
            }
        }

        private static string FormatMessage(string message, params object[] args)
        {
            try
            {
                // With no args the message is returned as it is, so braces in it are not read as
                // format items.
                if (args == null || args.Length == 0)
                {
                    return message;
                }
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i] is Exception)
                    {
                        // Exception arguments are replaced by their formatted chain inside the
                        // caller's own args array.
                        args[i] = FormatException(args[i] as Exception);
                    }
                }
                return string.Format(message, args);
            }
            catch (Exception ex)
            {
                // Fatal passes no args, so this nested FormatMessage returns the text unchanged
                // and cannot fail again; the caller still gets the raw message.
                Fatal("Cannot format message: " + message + ": " + ex);
                return message;
            }
        }

        private static void TraceLine(TraceLevel level, string message)
        {
            // Line layout, comma-separated: upper-cased level (Warning becomes WARNING), process
            // name, managed thread id, local time to milliseconds, then the message.
            var text = string.Format( "{0}, {1}, {2}, {3}, {4}", level.ToString().ToUpperInvariant(), PROCESS_NAME,  Thread.CurrentThread.ManagedThreadId, DateTime.Now.ToString("dd.MM.yyyy H:mm:ss.fff"), message);
            LOGGER.WriteLine(text);
        }
    }
}
