namespace SolleNix.Utils.Service.ServiceHosting
{
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// Starts and stops the service as a console program through the tools executable,
    /// elevated (UAC prompt) when asked.
    /// </summary>
    public class ServiceHost
    {
        private readonly string serviceName;
        private readonly string pathToToolsExecutable;

        public ServiceHost(string serviceName, string pathToToolsExecutable)
        {
            this.serviceName = serviceName;
            this.pathToToolsExecutable = pathToToolsExecutable;
        }

        public void StartConsoleService(string args, bool elevate)
        {
            Run(pathToToolsExecutable, args, elevate);
        }

        /// <summary>
        /// Ends the service's console process.
        /// </summary>
        public void StopConsoleService(bool elevate)
        {
            Run("taskkill", $"/F /IM \"{Path.GetFileNameWithoutExtension(serviceName)}.exe\"", elevate);
        }

        private static void Run(string fileName, string args, bool elevate)
        {
            var startInfo = new ProcessStartInfo(fileName, args)
            {
                UseShellExecute = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                Verb = elevate ? "runas" : string.Empty
            };
            using (Process.Start(startInfo))
            {
            }
        }
    }
}
