namespace SolleNix.Utils.Base.Logging;

public enum LogLevel
{
    /// <summary>
    /// Ordered by detail, so checks like "level &lt; Info" skip everything more detailed than the
    /// current level.
    /// </summary>
    Off     = 0x00,
    Error   = 0x01,
    Warning = 0x02,
    Info    = 0x03,
    Verbose = 0x04,
    // Debug mode writes the verbose messages.
    Debug   = Verbose,
    Trace   = 0x05,
}
