namespace SolleNix.CrashReporter
{
  using System;

  /// <summary>
  /// Which program crashed, combined with how the crash is handled: Abort sends the report at
  /// once, OnDemand only records it. Undefined (zero) names no crash kind and is refused.
  /// </summary>
  [Flags]
  public enum CrashType
  {
    None = 0,
    Undefined = None,
    Native = 1,
    Service = 2,
    Agent = 4,
    ExtensionHost = 8,
    Installer = 16,
    Sciter = 32,
    Ui = 64,
    SolleNixWindows = 128,
    Abort = 256,
    OnDemand = 512
  }
}
