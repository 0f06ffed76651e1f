namespace Sollenix.Service.Resources
{
    /// <summary>
    /// Constants ApplicationStartupService reads by name from a Constants resource the first commit does not hold;
    /// they name what other files hold: the product's startup entry (Global.Constants.STARTUP_KEY, which
    /// UpgradeHelper writes too) and the UI's argument for starting without its window (StartupFlags.ARG_NO_SPLASH).
    /// </summary>
    internal static class Sollenix_Service_Constants_Constants
    {
        internal const string RunOnStartupAppName = Global.Constants.STARTUP_KEY;

        // WindowsTools.AddToStartup appends the arguments as given, so the leading space is part of them.
        internal const string SilentStartArgument = " " + Commons.StartupFlags.ARG_NO_SPLASH;
    }
}
