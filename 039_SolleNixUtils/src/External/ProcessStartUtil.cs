namespace SolleNix.Utils.External
{
    using System.Diagnostics;
    using System.Linq;

    /// <summary>
    /// Starts an outside program (such as the tools executable) with the given arguments.
    /// </summary>
    public static class ProcessStartUtil
    {
        /// <summary>
        /// Starts the program with the arguments joined by spaces (empty ones left out), and
        /// waits for it to end when asked.
        /// </summary>
        public static Process StartProcess(string fileName, bool waitForExit, ProcessStartInfo startInfo, string[] args)
        {
            startInfo.FileName = fileName;
            startInfo.Arguments = string.Join(" ", args.Where(a => !string.IsNullOrEmpty(a)));
            startInfo.UseShellExecute = false;
            var process = Process.Start(startInfo);
            if (waitForExit)
            {
                process?.WaitForExit();
            }

            return process;
        }
    }
}
