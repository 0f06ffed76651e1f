namespace SolleNix.CrashReporter
{
  /// <summary>
  /// Outcome of a crash report send: sent, not sent, or failed.
  /// </summary>
  public enum SendState
  {
    Sent,
    WontSend,
    Failed
  }
}
