/*
 * Protobuf enum of setup wizard pages, apart from RouteName, so numbers overlap: Home is 1 in
 * both, but 2 is BlockAds here and Statistics there.
 */
namespace Sollenix.UI.Models
{
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;
    public enum WizardRouteName {
      [pbr::OriginalName("WizardRouteName_unknown")] Unknown = 0,
      [pbr::OriginalName("WizardRouteName_home")] Home = 1,
      [pbr::OriginalName("WizardRouteName_block_ads")] BlockAds = 2,
      [pbr::OriginalName("WizardRouteName_block_annoyances")] BlockAnnoyances = 3,
      [pbr::OriginalName("WizardRouteName_block_phishing_and_malware")] BlockPhishingAndMalware = 4,
      [pbr::OriginalName("WizardRouteName_block_trackers")] BlockTrackers = 5,
      [pbr::OriginalName("WizardRouteName_enable_https_filtering")] EnableHttpsFiltering = 6,
      [pbr::OriginalName("WizardRouteName_sollenix_mobile")] SollenixMobile = 7,
      /// <summary>
      /// Finish has the highest number, 8; since numbers are wire codes, an added page would take 9
      /// even if shown before Finish.
      /// </summary>
      [pbr::OriginalName("WizardRouteName_finish")] Finish = 8,
    }
}
