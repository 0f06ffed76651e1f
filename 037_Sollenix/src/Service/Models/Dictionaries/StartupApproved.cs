namespace Sollenix.Service.Models.Dictionaries
{
    /// <summary>
    /// Names in Explorer's StartupApproved registry branches (Run, Run32), which 031's
    /// MigrationStartupApprovedRegistryValue moves: the product's entry there carries the name of its startup
    /// (Run) entry.
    /// </summary>
    public static class StartupApproved
    {
        public const string SolleNixRegistryMark = Global.Constants.STARTUP_KEY;
    }
}
