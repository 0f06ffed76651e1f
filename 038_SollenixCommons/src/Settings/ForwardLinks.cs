using System;
using Sollenix.Commons.Application;

namespace Sollenix.Commons.Settings
{
    /// <summary>
    /// Helper class which provides forward links.
    /// </summary>
    public static class ForwardLinks
    {
        /// <summary>
        /// Built once per process, so the product version, application id and developer setting are
        /// frozen at first use.
        /// </summary>
        private static readonly Lazy<string> BaseLink = new Lazy<string>(() => ForwardLinksInternal + string.Format("utm_source=sollenix4windows&version={0}&appid={1}", ApplicationUtils.ProductVersion, ApplicationUtils.ApplicationId));

        /// <summary>
        /// It's a UI/FilterEditor.html forward link with utm_source=sollenix4windows parameter.
        /// </summary>
        public static string HowToCreateFiltersFilterEditorLink => GetLinkWithExtension("UI/FilterEditor.html", "how-to-create-filters");

        /// <summary>
        /// It's a UI/DnsFilterEditor.html forward link with utm_source=sollenix4windows parameter.
        /// </summary>
        public static string HowToCreateDnsFiltersDnsFilterEditorLink => GetLinkWithExtension("UI/DnsFilterEditor.html", "how-to-create-filters");

        /// <summary>
        /// It's a UI/ReportDetailed.html forward link with utm_source=sollenix4windows parameter.
        /// </summary>
        public static string ReportLinkFromAssistant => GetLinkWithExtension("UI/ReportDetailed.html", "assistant-report-page");

        /// <summary>
        /// It's a So?SettingsForward.html forward link with utm_source=sollenix4windows parameter.
        /// </summary>
        public static string ShareSettingsLink => GetLinkWithExtension("So?SettingsForward.html", "settings-share");

        /// <summary>
        /// It's a UI/ReportDetailed.html forward link with utm_source=sollenix4windows parameter.
        /// </summary>
        public static string WebsiteReportLinkFromPopup => GetLinkWithExtension("UI/ReportDetailed.html", "helpvideo-from-popup");

        /// <summary>
        /// It's a UI/release_notes_redirect.html forward link with utm_source=sollenix4windows parameter.
        /// </summary>
        public static string ReleaseNotesLink => GetLinkWithExtension("UI/release_notes_redirect.html", "release-notes");

        /// <summary>
        /// It's a So?comss.html forward link with utm_source=sollenix4windows parameter.
        /// </summary>
        public static string ComssLink => GetLinkWithExtension("So?comss.html", null);

        /// <summary>
        /// It's a So?desktopcr.html forward link with utm_source=sollenix4windows parameter.
        /// </summary>
        public static string PrivacyCrashReportLink => GetLinkWithExtension("So?desktopcr.html", "crash-report");

        /// <summary>
        /// It's a Prolongate.html forward link with utm_source=sollenix4windows and placement=expired-popup parameters.
        /// </summary>
        public static string ProlongateExpiredPopupLink => GetLinkWithExtension("Prolongate.html", "expired-popup");

        /// <summary>
        /// It's a Prolongate.html forward link with utm_source=sollenix4windows and placement=expiring-popup parameters.
        /// </summary>
        public static string ProlongateExpiringPopupLink => GetLinkWithExtension("Prolongate.html", "expiring-popup");

        /// <summary>
        /// It's a So?trialpremium2orig.html forward link with utm_source=sollenix4windows and placement=expired-trial-popup parameters.
        /// </summary>
        public static string PurchaseExpiredTrialPopupLink => GetLinkWithExtension("So?trialpremium2orig.html", "expired-trial-popup");

        /// <summary>
        /// It's a So?trialpremium2orig.html forward link with utm_source=sollenix4windows and placement=expiring-popup parameters.
        /// </summary>
        public static string PurchaseExpiringTrialPopupLink => GetLinkWithExtension("So?trialpremium2orig.html", "expiring-popup");

        /// <summary>
        /// It's a So?trialpremium2orig.html forward link with utm_source=sollenix4windows and placement=tray-menu parameters.
        /// </summary>
        public static string PurchaseTrayMenuLink => GetLinkWithExtension("So?trialpremium2orig.html", "tray-menu");

        /// <summary>
        /// It's a forward link to the Browser Extension for Chrome.
        /// </summary>
        public static string BrowserExtensionStoreChrome => GetLinkWithExtension("So?ChromeStoreBE=1", "release-be-page");

        /// <summary>
        /// It's a forward link to the Browser Extension for Chrome (Beta).
        /// </summary>
        public static string BrowserExtensionStoreChromeBeta => GetLinkWithExtension("So?ChromeStoreBETester=1", "release-be-page");
        /// <summary>
        /// It's a forward link to the Browser Extension for Firefox.
        /// </summary>
        public static string BrowserExtensionStoreMozilla => GetLinkWithExtension("So?MozillaStoreBE=1", "release-be-page");

        /// <summary>
        /// It's a forward link to the Browser Extension for Firefox (Beta).
        /// </summary>
        public static string BrowserExtensionStoreMozillaBeta => GetLinkWithExtension("So?MozillaStoreBETester=1", "release-be-page");

        /// <summary>
        /// It's a forward link to the Browser Extension for Edge.
        /// </summary>
        public static string BrowserExtensionStoreEdge => GetLinkWithExtension("So?EdgeStoreBE=1", "release-be-page");

        /// <summary>
        /// It's a forward link to the Browser Extension for Edge (Beta).
        /// </summary>
        public static string BrowserExtensionStoreEdgeBeta => GetLinkWithExtension("So?EdgeStoreBETester=1", "release-be-page");

        /// <summary>
        /// It's a So?AuthSocial.html forward link with utm_source=sollenix4windows parameter.
        /// </summary>
        public static string AuthorizeSocialLink => GetLinkWithExtension("So?AuthSocial.html", "social-authorization");

        /// <summary>
        /// It's a So?NASupport.html forward link with utm_source=sollenix4windows parameter, For cease of support by OS. 
        /// </summary>
        public static string OldOsCeaseLink => GetLinkWithExtension("So?NASupport.html", "old-os-cease-support");

        /// <summary>
        /// It's a So?ActivateKey.html forward link with utm_source=sollenix4windows parameter, For activate license from license key.
        /// </summary>
        public static string LicenseActivateLink => GetLinkWithExtension("So?ActivateKey.html", "social-authorization");

        /// <summary>
        /// It's a So?trialpremium2orig.html forward link with utm_source=sollenix4windows, For trial license.
        /// </summary>
        public static string LicensetrialLink => GetLinkWithExtension("So?trialpremium2orig.html", "social-authorization");

        /// <summary>
        /// It's a So?LtAuth.html forward link with utm_source=sollenix4windows parameter, For activate lifetime license.
        /// </summary>
        public static string LicenseBindLink => GetLinkWithExtension("So?LtAuth.html", "social-authorization");

        /// <summary>
        /// The two bases differ in the trailing "api?", so the appended parameters form a query
        /// string only in the non-simplified form.
        /// </summary>
        internal static string ForwardLinksInternal
        {
            get
            {
                return DeveloperConfigUtils.GetConfigPropertyValue(Constants.DeveloperConfig.UseSimplifiedLink, false)
                    ? "https://8.dralatia.dev"
                    : "https://8.dralatia.dev/api?";
            }
        }

        /// <summary>
        /// Every link begins
        /// "...utm_source=sollenix4windows&amp;version=V&amp;appid=A&amp;action=CMD&amp;placement=P".
        /// </summary>
        private static string GetLinkWithExtension(string linkCommand, string webUtmSource)
        {
            // A null placement is concatenated as an empty string, giving "&placement=" with no
            // value.
            return BaseLink.Value + "&action=" + linkCommand + "&placement=" + webUtmSource;
        }
    }
}
