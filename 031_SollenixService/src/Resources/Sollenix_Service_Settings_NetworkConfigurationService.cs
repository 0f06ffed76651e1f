namespace Sollenix.Service.Resources
{
    /// <summary>
    /// NetworkConfigurationService's log message, read by name from a resource the first commit does not hold;
    /// written in plain form from its name.
    /// </summary>
    internal static class Sollenix_Service_Settings_NetworkConfigurationService
    {
        internal const string WebConfigurationCheckWarning = "Web proxy configuration check failed: {0}";
    }
}
