namespace SolleNix.CrashReporter
{
  /// <summary>
  /// Outcome of a crash report send: sent, not needed, cancelled by the user, or failed.
  /// </summary>
  public enum SendState
  {
    Sended,
    NotNeeded,
    Cancel,
    Failed
  }
}
