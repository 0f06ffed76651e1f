namespace Sollenix.Launcher;

internal static class Constants
{
    /// <summary>
    /// Unique identifier for singleton mutex
    /// </summary>
    internal const string CLIENT_MUTEX_ID = "SollenixAgent_83570542-C5F8-47BA-B854-DB660C1500BB";

    /// <summary>
    /// Base name for launcher log files
    /// </summary>
    internal const string LAUNCHER_LOG_FILE_BASE_NAME = "launcher_{0}";

    /// <summary>
    /// How many days launcher log files are kept
    /// </summary>
    internal const int MAX_LOG_FILES_COUNT = 3;

    /// <summary>
    /// The program title to be used while initializing window classes
    /// </summary>
    internal static readonly string SollenixProgramTitle = "SolleNix";

    /// <summary>
    /// Sent as is over WM_COPYDATA; the receiver must match this exact text.
    /// </summary>
    internal const string SHOW_SOLLENIX_WINDOW = nameof(SHOW_SOLLENIX_WINDOW);

    internal const string CUSTOM_PROTOCOL_MESSAGE = nameof(CUSTOM_PROTOCOL_MESSAGE);

    internal const string ARG_CUSTOM_PROTOCOL = "/customProtocol";

    /// <summary>
    /// Custom protocol message and arguments delimiter constant.
    /// </summary>
    internal const string CUSTOM_PROTOCOL_ARGS_DELIMITER = " ";

    /// <summary>
    /// Template for building custom protocol message.
    /// </summary>
    internal static readonly string CUSTOM_PROTOCOL_MESSAGE_TEMPLATE = $"{CUSTOM_PROTOCOL_MESSAGE} {{0}}";
}
