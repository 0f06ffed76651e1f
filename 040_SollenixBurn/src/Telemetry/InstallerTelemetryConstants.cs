/*
 * Telemetry endpoint settings, page-view names, and the alphabet and length of generated AppIds:
 * eight characters, each drawn from the fifteen-character set.
 */
namespace Sollenix.Burn.Telemetry;
internal static class InstallerTelemetryConstants
{
    public const string PROD_TELEMETRY_URL = "https://telemetry.example/api/v1/event";
    public const string TELEMETRY_URL_ENV_VAR = "SOLLENIX_TELEMETRY_URL";
    public const string APP_TYPE = "WINDOWS";
    public const string PAGE_VIEW_INSTALL_DONE = "install_done";
    public const string PAGE_VIEW_UNINSTALL_DONE = "uninstall_done";
    public const string TELEMETRY_KEY_CHARS = "abcdef123456789";
    public const int TELEMETRY_KEY_SIZE = 8;
} 
