/*
 * Builds installer web links from a shared base query carrying the bundle version and the registry
 * AppId, plus an action and an origin, e.g. action=eula&from=installer.
 */
namespace Sollenix.Burn {
    using System;

    public static class ForwardLinks
    {
        /// <summary>
        /// Built once on first use and then fixed for the process; it needs
        /// SollenixBootstrap.Instance, which Run sets.
        /// </summary>
        private static readonly Lazy<string>                BASE_FORWARD_LINK_TEMPLATE = new Lazy<string>(() => ForwardLinkUrl + $"/forward.html?app=win&v={SollenixBootstrap.Instance.Engine.VersionVariables["WixBundleVersion"]}&appid={Commons.RegistryUtils.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Sollenix", "AppId", (string)null)}");
        private static                 string ForwardLinkUrl              => "https://vendor.example";
        private static string GetForwardLink(string action, string from) => $"{BASE_FORWARD_LINK_TEMPLATE.Value}&action={action}&from={from}";

        public static string DiscussInstallerLink => GetForwardLink("discuss", "installer");
        public static string EulaInstallerLink    => GetForwardLink("eula", "installer");
        public static string PrivacyInstallerLink => GetForwardLink("privacy", "installer");
    }
}
