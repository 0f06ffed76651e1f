/*
 * Sends the process's console output to timestamped log files in a folder beside the application.
 * Start creates the folder and points the managed Console.Out and Console.Error at one file. It
 * then points the native stdout and stderr handles at a second file, keeping the previous writer
 * and stdout handle in static fields. Stop uses that saved state to put things back, and
 * m_IsStarted makes it return at once unless Start got going.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Sollenix.Core.Common.Logging
{
    public static class ConsoleToFileRedirector
    {
        private static FileStream m_ConsoleLogFileStream;
        private static FileStream m_StdLogFileStream;
        private static StreamWriter m_ConsoleLogFileWriter;
        private const int STD_ERROR_HANDLE = -12;
        private const int STD_OUTPUT_HANDLE = -11;
        private static IntPtr m_StdOutputHandle;
        private static string m_ConsoleLogFilePath;
        private static string m_StdLogFilePath;

        [DllImport("Kernel32.dll", SetLastError = true)]
        private static extern int SetStdHandle(int device, IntPtr handle);

        [DllImport("Kernel32.dll", SetLastError = true)]
        private static extern IntPtr GetStdHandle(int device);

        private static bool m_IsStarted;
        private static TextWriter m_ConsoleWriter;
        public static void Start(string logDirName)
        {
            try
            {
                m_IsStarted = true;

                var dt = DateTime.Now;

                // H gives hours without padding, so a start at 9:05:03 yields 9_05_03; both names
                // share dt so the pair matches, and two Starts in one second would reuse the
                // names.
                var consoleName = $@"console_{dt:dd-MM-yyyy-H_mm_ss}.log";
                var stdName = $@"std_{dt:dd-MM-yyyy-H_mm_ss}.log";

                var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, logDirName);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                // --- STDOUT

                // ReSharper disable ConditionIsAlwaysTrueOrFalse
                Console.WriteLine($@"Start redirecting console to the file {Path.Combine(dir, consoleName)}");
                // ReSharper restore ConditionIsAlwaysTrueOrFalse

                m_ConsoleLogFilePath = Path.Combine(dir, consoleName);
                m_ConsoleLogFileStream = new FileStream(m_ConsoleLogFilePath, FileMode.Create);
                // AutoFlush writes each line at once, so output reaches disk even if Stop never
                // runs.
                m_ConsoleLogFileWriter = new StreamWriter(m_ConsoleLogFileStream) { AutoFlush = true };

                // Saved before SetOut so Stop can restore the original writer.
                m_ConsoleWriter = Console.Out;

                Console.SetOut(m_ConsoleLogFileWriter);
                // Errors and normal output share one file; from here Console.WriteLine, including
                // the next message, lands in the log.
                Console.SetError(m_ConsoleLogFileWriter);

                // --- STDERR

                // ReSharper disable ConditionIsAlwaysTrueOrFalse
                Console.WriteLine($@"Start redirecting stdout to the file {Path.Combine(dir, stdName)}");
                // ReSharper restore ConditionIsAlwaysTrueOrFalse

                m_StdLogFilePath = Path.Combine(dir, stdName);
                m_StdLogFileStream = new FileStream(m_StdLogFilePath, FileMode.Create);

                // https://stackoverflow.com/questions/11048293/is-there-a-way-to-redirect-last-chance-stdout-stderr-in-c
                if (m_StdLogFileStream.SafeFileHandle == null)
                {
                    // Without a native handle only the managed writers stay redirected; the native
                    // handles are left as they were.
                    return;
                }

                // Read before the swap below, after which GetStdHandle would return the file
                // handle.
                m_StdOutputHandle = GetStdHandle(STD_OUTPUT_HANDLE);

                // This catches output written straight to the OS handles, which bypasses the
                // managed writer set above.
                SetStdHandle(STD_ERROR_HANDLE, m_StdLogFileStream.SafeFileHandle.DangerousGetHandle());
                SetStdHandle(STD_OUTPUT_HANDLE, m_StdLogFileStream.SafeFileHandle.DangerousGetHandle());
            }
            catch (Exception ex)
            {
                m_IsStarted = false;

                var msg =
                    $@"An error occurred while initialize redirecting console and stdout, error: {ex}";
                // ReSharper disable ConditionIsAlwaysTrueOrFalse
                Console.WriteLine(msg);
                // ReSharper restore ConditionIsAlwaysTrueOrFalse

                Stop();

                // ReSharper disable ConditionIsAlwaysTrueOrFalse
                Console.WriteLine(msg);
                // ReSharper restore ConditionIsAlwaysTrueOrFalse
            }
        }

        public static void Stop()
        {
            if (!m_IsStarted)
            {
                return;
            }

            // Flushed while still redirected so buffered text stays in the file.
            m_ConsoleLogFileWriter.Flush();

            // Restored before the closing message, so that message reaches the original console.
            Console.SetOut(m_ConsoleWriter);
            Console.SetError(m_ConsoleWriter);

            // Both handles go back to the one saved stdout handle.
            SetStdHandle(STD_ERROR_HANDLE, m_StdOutputHandle);
            SetStdHandle(STD_OUTPUT_HANDLE, m_StdOutputHandle);

            m_ConsoleLogFileWriter.Close();
            m_ConsoleLogFileStream.Close();

            // ReSharper disable ConditionIsAlwaysTrueOrFalse
            Console.WriteLine($@"Finish redirecting console and stdout to the file {m_ConsoleLogFilePath}");
            // ReSharper restore ConditionIsAlwaysTrueOrFalse
        }
    }
}
