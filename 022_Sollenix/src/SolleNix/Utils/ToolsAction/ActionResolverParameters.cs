namespace SolleNix.Utils.ToolsAction
{
    /// <summary>
    /// What the tools commands need to know of one product: its registry keys, executable, Windows
    /// service, client mutex and driver files.
    /// </summary>
    public class ActionResolverParameters
    {
        /// <summary>
        /// Uninstall registry key (HKEY_LOCAL_MACHINE\...\Uninstall\) and its 32-bit view under
        /// WOW6432Node.
        /// </summary>
        public string UninstallRegKey { get; set; }

        public string UninstallRegKey64 { get; set; }

        /// <summary>
        /// The product's own registry key and its 32-bit view.
        /// </summary>
        public string RegKey { get; set; }

        public string RegKey64 { get; set; }

        public string ExecutablePath { get; set; }

        public string WindowsServiceName { get; set; }

        /// <summary>
        /// Name of the mutex the running client (UI) holds.
        /// </summary>
        public string ClientMutexId { get; set; }

        public string SvcProcessName { get; set; }

        public string TdiDriverFileName { get; set; }

        public string WfpDriverFileName { get; set; }
    }
}
