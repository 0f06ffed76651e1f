using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace Sollenix.Shared
{
    public static class WindowsTools
    {
        /// <summary>
        /// Starts a program. When waitForExit is set it waits up to timeoutMs (0 or less: no limit),
        /// kills the program if it is still running then, and returns what it wrote to its standard
        /// output and error; otherwise it returns an empty string at once. A program that cannot be
        /// started is logged and gives an empty string, so a caller's next step still runs.
        /// </summary>
        public static string ExecuteCommand(string fileName, string arguments, bool waitForExit, int timeoutMs, bool isWindowHidden)
        {
            try
            {
                return Execute(fileName, arguments, waitForExit, timeoutMs, isWindowHidden);
            }
            catch (Exception ex)
            {
                Logger.WriteLogRecord("Cannot execute {0} {1}", fileName, arguments);
                Logger.WriteException(ex);
                return string.Empty;
            }
        }

        private static string Execute(string fileName, string arguments, bool waitForExit, int timeoutMs, bool isWindowHidden)
        {
            // As on Windows, a relative name is looked for in the program's folder and the working
            // folder before the PATH.
            var localFile = new[] { AppDomain.CurrentDomain.BaseDirectory, Environment.CurrentDirectory }
                .Select(directory => Path.Combine(directory, fileName))
                .FirstOrDefault(path => !Path.IsPathRooted(fileName) && File.Exists(path));
            var startInfo = new ProcessStartInfo(localFile ?? fileName, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = isWindowHidden,
                WindowStyle = isWindowHidden ? ProcessWindowStyle.Hidden : ProcessWindowStyle.Normal,
                RedirectStandardOutput = waitForExit,
                RedirectStandardError = waitForExit
            };

            using (var process = new Process { StartInfo = startInfo })
            {
                if (!waitForExit)
                {
                    process.Start();
                    return string.Empty;
                }

                var output = new StringBuilder();
                process.OutputDataReceived += (sender, e) => Append(output, e.Data);
                process.ErrorDataReceived += (sender, e) => Append(output, e.Data);
                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();

                if (!process.WaitForExit(timeoutMs > 0 ? timeoutMs : -1))
                {
                    Logger.WriteLogRecord("{0} {1} did not exit in {2} ms", fileName, arguments, timeoutMs);
                    process.Kill();
                }

                // Lets the asynchronous readers reach the end of both streams.
                process.WaitForExit();
                lock (output)
                {
                    return output.ToString();
                }
            }
        }

        private static void Append(StringBuilder output, string line)
        {
            if (line == null)
            {
                return;
            }

            lock (output)
            {
                output.AppendLine(line);
            }
        }
    }
}
