namespace SolleNix.CrashReporter
{
  public enum CrashType
  {
    None,
    /// <summary>
    /// None is the enum default (zero) and names no crash kind.
    /// </summary>
    Native,
    Service,
    Agent,
    ExtensionHost,
    Installer,
    Sciter
  }
}
