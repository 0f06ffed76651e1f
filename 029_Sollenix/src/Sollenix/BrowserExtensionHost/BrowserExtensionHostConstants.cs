/*
 * Literal names and log texts of the extension host. They include the native messaging host name
 * used for manifest and registry key names, executable, folder and service names, and log format
 * strings whose {n} placeholders the logging calls fill.
 */
namespace Sollenix.BrowserExtensionHost
{
    /// <summary>
    /// Names and log texts of the extension host that are not in its hidden-string table.
    /// </summary>
    public static class BrowserExtensionHostConstants
    {
        // Native messaging host
        public const string NATIVE_HOST_NAME = "com.sollenix.browser_extension_host";
        public const string STDIO = "stdio";
        public const string EXE = ".exe";
        public const string ASSISTANT_LOGFILE = "assistant.log";

        // Launchers that start the host for a browser
        public const string TKHELPER_EXE = "tkhelper";
        /// <summary>
        /// These launcher names carry no extension; EXE holds ".exe" separately.
        /// </summary>
        public const string MICROSOFTEDGE_EXE = "MicrosoftEdge";
        public const string OPERA_EXE = "opera";
        public const string VIVALDI_EXE = "vivaldi";

        // Installed application
        public const string SOLLENIX_FOLDER_NAME = "Sollenix";
        public const string SOLLENIX_SERVICE = "Sollenix Service";
        public const string SOLLENIX_PROCESS = "Sollenix";

        // Log texts
        public const string INDENTIFY_BROWSER_PROCESS = "IdentifyBrowserProcess";
        public const string INDENTIFY_BROWSER_PROCESS_ERROR = "Cleaning up host processes failed";
        public const string BROWSER_PROCESS_FOUND = "Host process {0} found, working set {1}";
        public const string KILLING_WAITING_BROWSER_PROCESSES = "Ending an idle host process";
        public const string BROWSER_PROCESS_NOT_FOUND = "Browser process not found";
        public const string BROWSER_PROCESS_NAME_FOUND = "Browser process {0} found";
        public const string WRONG_BROWSER_PROCESS = "Process {0} ({1}) is a launcher, its parent is taken";
        public const string HOST_STARTED = "Host started";
        public const string PIPE_SERVER_STARTED = "Host stopped listening";
        public const string HOST_STOPPED = "Host stopped";
        /// <summary>
        /// The two placeholders have nothing between them, so the caller's two arguments are joined
        /// directly.
        /// </summary>
        public const string REQUEST_MESSAGE_RECEIVED = "Request received:{0}{1}";
        public const string RESPONSE_MESSAGE_SENT = "Response sent:{0}{1}";
        /// <summary>
        /// No placeholder: BasicHost passes only the exception with this text.
        /// </summary>
        public const string MESSAGE_READ_FAILED = "Reading a message failed";
        /// <summary>
        /// {0} receives the CommandType. CommandHandlers logs it for an unmatched type, and
        /// AssistantApi logs it together with the exception when a handler throws.
        /// </summary>
        public const string UNKNOWN_COMMAND = "Unknown command {0}";
        public const string COMMAND_FAILED = "Command {0} failed";
        /// <summary>
        /// The argument order matches BasicHost's calls. MANIFEST_SAVED takes the browser and then
        /// the path. MANIFEST_REGISTERED takes the manifest path and then the registry key.
        /// MANIFEST_UNREGISTERED takes the key.
        /// </summary>
        public const string MANIFEST_SAVED = "Manifest for {0} saved to {1}";
        public const string MANIFEST_REGISTERED = "Manifest {0} registered at {1}";
        public const string MANIFEST_UNREGISTERED = "Manifest removed from {0}";
        public const string CHECKED_SOLLENIX_REGISTRY_KEY = "Registry key {0} not found";
        public const string CHECKED_SOLLENIX_FOLDER = "Folder {0} not found";
        public const string IS_CYVINIX_INSTALLED_CHECK_FAILED = "Checking the installation failed";
        public const string PARSING_CONFIG = "Parsing config {0}";
        public const string CONFIG_FILE_NOT_EXISTS = "Config {0} does not exist";
        public const string CONFIG_IS_EMPTY = "Config {0} is empty";
        public const string CONFIG_PARSED = "Config parsed:";
        public const string ACTION_CONFIG = "Config applied";
        public const string CONFIG_PARSE_COMPLETED = "Config parsing completed";
    }
}
