// Stand-in for the WiX Burn engine's BootstrapperCore API (not rebuilt): the enums the bootstrapper uses.
namespace Microsoft.Tools.WindowsInstallerXml.Bootstrapper
{
    public enum LaunchAction { Unknown, Help, Layout, Uninstall, Install, Modify, Repair, UpdateReplace, UpdateReplaceEmbedded }
    public enum Display { Unknown, Embedded, None, Passive, Full }
    public enum Restart { Unknown, Never, Prompt, Automatic, Always }
    public enum RelationType { None, Detect, Upgrade, Addon, Patch, Dependent, Update }
    public enum RelatedOperation { None, Downgrade, MinorUpdate, MajorUpgrade, Remove, Install, Repair }
    public enum PackageState { Unknown, Obsolete, Absent, Cached, Present, Superseded }
    public enum FeatureState { Unknown, Absent, Advertised, Local, Source }
    public enum RequestState { None, ForceAbsent, Absent, Cache, Present, Repair }
    public enum ApplyRestart { None, RestartRequired, RestartInitiated }
    public enum ErrorType { Elevate, WindowsInstaller, ExePackage }
    public enum LogLevel { None, Standard, Verbose, Debug, Error }
    public enum Result { Error = -1, None, Ok, Cancel, Abort, Retry, Ignore, Yes, No, Close, Help, TryAgain, Continue, Restart = 13 }
}
