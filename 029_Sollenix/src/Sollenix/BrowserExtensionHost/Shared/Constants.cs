namespace Sollenix.BrowserExtensionHost.Shared
{
    /// <summary>
    /// JSON keys of the host config's sections (see Helpers.Config), used to lay out its log.
    /// </summary>
    public static class Constants
    {
        public const string INIT = "\"Init\"";

        public const string APPLICATION_STATE = "\"ApplicationState\"";
    }
}
