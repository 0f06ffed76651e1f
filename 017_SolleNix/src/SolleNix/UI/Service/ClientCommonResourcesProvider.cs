using Sollenix.Commons;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// The custom-protocol link kinds the UI handles (017 ClientCustomProtocolCommandService), named as the
    /// link prefixes Sollenix.Commons.Constants holds.
    /// </summary>
    public static class ClientCommonResourcesProvider
    {
        public const string SCHEME_FILTER = Constants.CUSTOM_PROTOCOL_FILTER_SUBSCRIPTION;
        public const string SCHEME_USERSCRIPTS = Constants.CUSTOM_PROTOCOL_USERSCRIPT;
        public const string SCHEME_LICENSE = Constants.CUSTOM_PROTOCOL_LICENSE;
        public const string SCHEME_DNS_STAMP = Constants.CUSTOM_PROTOCOL_DNS_STAMP;
        public const string SCHEME_DNS_SERVER = Constants.CUSTOM_PROTOCOL_DNS;
        public const string SCHEME_SETTINGS = Constants.CUSTOM_PROTOCOL_IMPORT_USER_CONFIGURATION;
    }
}
