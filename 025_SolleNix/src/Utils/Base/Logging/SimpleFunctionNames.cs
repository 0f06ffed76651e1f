namespace SolleNix.Utils.Base.Logging;

/// <summary>
/// Caller paths for Logger.InfoBeforeCall/InfoAfterCall when the named step is logged as given.
/// </summary>
public static class SimpleFunctionNames
{
    /// <summary>
    /// No caller file: the step name is logged without a class-name prefix.
    /// </summary>
    public const string? DEFAULT = null;
}
