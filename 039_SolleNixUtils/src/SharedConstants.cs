/*
 * Public string constants grouped in one static class for use across the program.
 */
namespace SolleNix.Utils
{
    public static class SharedConstants
    {
        public const string AG_SITE = "https://vendor.example";

        public const string AG_SITE_DEV = "https://dev.vendor.example";

        public const string SOLLENIX = "SolleNix";

        public const string CONSOLE_MODE = "/console";
    }
}
