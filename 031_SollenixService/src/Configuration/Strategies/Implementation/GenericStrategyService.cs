namespace Sollenix.Service.Configuration.Strategies.Implementation
{
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Utils;
    using SolleNix.Utils.Common;
    using Exceptions;
    using Global.Model.Protobuf;
    using Global.Model.Userscripts;
    using Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Userscripts;
    using Dns;
    
    /// <summary>
    /// Service for importing/exporting some special serializable types of application configuration objects.
    /// </summary>
    public class GenericStrategyService : IGenericStrategyService
    {
        /// <summary>
        /// We use this <see cref="Regex"/> to parse userscript configuration string.
        /// We have this format: "[Name] ([Version]; url: [SourceUrl])" (e.g. "Name (1.0.0; url: http://example.com)"). 
        /// </summary>
        public static readonly Regex CustomUserscriptConfigurationRegex = new Regex(string.Format(@"(.+)( \((.+){0} url: (.+)\))", ','));

        /// <summary>
        /// We use this <see cref="Regex"/> to parse filter configuration string.
        /// We have this format: "[Name] (url: [Source])" (e.g. "Name (url: http://example.com/filter)").
        /// </summary>
        public static readonly Regex CustomFiltersConfigurationRegex = new Regex(string.Format(@"(.+)( \(.* url: (.+)\))", ','));

        /// <summary>
        /// Format for custom userscript configuration store.
        /// </summary>
        public const string CUSTOM_USERSCRIPT_CONFIGURATION_FORMAT = "{0} ({1}; url: {2})";

        /// <summary>
        /// Format for custom filters configuration store.
        /// </summary>
        public const string CUSTOM_FILTERS_CONFIGURATION_FORMAT = "{0} (url: {1})";

        /// <summary>
        /// Placeholder.
        /// </summary>
        public const string NONE_URL_PLACEHOLDER = "none";

        /// <summary>
        /// Format for joining two unencoded url parameter sets into one.
        /// </summary>
        public const string EXPORT_SHARING_URL_PATTERN = "{0}&{1}";

        /// <summary>
        /// Separator.
        /// </summary>
        public const string SEPARATOR_COMMA = ",";
        
        /// <summary>
        /// Cached instance of <see cref="IUserScriptStateService"/>.
        /// </summary>
        private readonly IUserScriptStateService _userScriptStateService;

        /// <summary>
        /// Cached instance of <see cref="ISystemDnsService"/>.
        /// </summary>
        private readonly ISystemDnsService _systemDnsService;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="userScriptStateService">Userscripts state service.</param>
        /// <param name="systemDnsService">System dns service.</param>
        public GenericStrategyService(
            IUserScriptStateService userScriptStateService,
            ISystemDnsService systemDnsService)
        {
            _userScriptStateService = userScriptStateService;
            _systemDnsService = systemDnsService;
        }

        /// <inheritdoc />
        public List<UserscriptMeta> GetExtensionsFromUrls(List<string> extensionsUrls)
        {
            var extensions = new List<UserscriptMeta>();

            // A null list throws here; each failing userscript is logged and skipped, so the
            // result can be shorter than the input.
            foreach (var extensionUrl in extensionsUrls)
            {
                try
                {
                    // The null and false arguments are passed as they stand for every imported
                    // link.
                    var extension = _userScriptStateService.GetUserscriptMeta(extensionUrl, null, false);
                    extensions.Add(extension);
                }
                catch (Exception ex)
                {
                    Logger.QuietWarn(ex, "Unable to load userscript: {0}", extensionUrl);
                }
            }

            return extensions;
        }

        /// <inheritdoc />
        public DnsServerExt GetDnsServer(string dnsServerString, List<DnsServerExt> customDnsServerExts)
        {
            // Replacing null with a local list means servers added below are kept only in that
            // list and not returned to the caller's collection.
            if (customDnsServerExts == null)
            {
                Logger.Warn("Custom Dns servers exts is NULL on server: {0}", dnsServerString);
                customDnsServerExts = new List<DnsServerExt>();
            }

            try
            {
                // The system default name is checked first, so it is never matched against or
                // added as a custom server.
                if (SolleNix.Utils.Common.StringUtils.Equals(Commons.Constants.SYSTEM_DNS_SERVER_NAME, dnsServerString))
                {
                    return _systemDnsService.SystemDnsServer;
                }

                // Matches when any upstream of a known server equals the whole imported string;
                // otherwise a new custom server is created and appended to the passed list, so
                // repeated calls with the same string reuse it.
                var predefined = customDnsServerExts
                    .FirstOrDefault(dns => dns.Upstreams.Contains(dnsServerString));

                return predefined ?? AddCustomDnsServer(dnsServerString, customDnsServerExts);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Unable to parse Dns server: {0}", dnsServerString);

                // Any failure, including a server with null Upstreams, becomes an import exception
                // so the caller can report a partial import.
                throw new ImportUserConfigurationException("Couldn't import some Dns servers", ex);
            }
        }

        private DnsServerExt AddCustomDnsServer(string dnsServerString, List<DnsServerExt> customDnsServerExts)
        {
            var normalizedIPAddresses = RestoreNormalizedIPAddresses(dnsServerString);
            var dnsServer = new DnsServerExt
            {
                Uid = GuidUtils.GetGuidWithoutHyphens(),
                Name = dnsServerString,
                Upstreams = new List<string> { normalizedIPAddresses }
            };
            customDnsServerExts.Add(dnsServer);
            return dnsServer;
        }

        private string RestoreNormalizedIPAddresses(string ipAddresses)
        {
            // Imported server strings carry the comma the generators join upstreams with in place of line breaks;
            // swapping it back restores one address per line, all stored as a single upstream
            // entry.
            return ipAddresses.Replace(SEPARATOR_COMMA, Environment.NewLine);
        }
    }
}
