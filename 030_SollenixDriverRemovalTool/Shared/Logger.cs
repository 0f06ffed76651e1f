using System;
using System.IO;

namespace Sollenix.Shared
{
    /// <summary>
    /// Writes time-stamped records to one log file and, when set, hands each record to an
    /// additional output (the uninstall utility's log list).
    /// </summary>
    public static class Logger
    {
        private static readonly object SyncRoot = new object();
        private static string m_FileName;
        private static Action<string> m_AdditionalOutput;

        /// <summary>
        /// Sets the log file; a relative path resolves against the working directory, and its
        /// folder is created when the first record is written.
        /// </summary>
        public static void SetFileName(string fileName)
        {
            lock (SyncRoot)
            {
                m_FileName = fileName;
            }
        }

        public static void SetAdditionalOutput(Action<string> additionalOutput)
        {
            lock (SyncRoot)
            {
                m_AdditionalOutput = additionalOutput;
            }
        }

        /// <summary>
        /// Writes one record; with no arguments the text is written as it is, braces included.
        /// </summary>
        public static void WriteLogRecord(string format, params object[] args)
        {
            var message = args == null || args.Length == 0 ? format : string.Format(format, args);
            var record = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {message}";
            Action<string> additionalOutput;
            lock (SyncRoot)
            {
                additionalOutput = m_AdditionalOutput;
                if (!string.IsNullOrEmpty(m_FileName))
                {
                    var directory = Path.GetDirectoryName(Path.GetFullPath(m_FileName));
                    if (!string.IsNullOrEmpty(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }

                    File.AppendAllText(m_FileName, record + Environment.NewLine);
                }
            }

            additionalOutput?.Invoke(message);
        }

        public static void WriteException(Exception exception)
        {
            WriteLogRecord("Exception: {0}", exception);
        }
    }
}
