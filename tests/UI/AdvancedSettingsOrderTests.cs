using System.Collections;
using System.Linq;
using NUnit.Framework;
using Sollenix.UI.Model;
using Sollenix.ViewModel.Dialogs;

namespace Sollenix.Tests.UI
{
    /// <summary>
    /// The advanced settings dialog lists the settings in the product's fixed order, whatever
    /// order the service hands them in (its view sorts with CustomSort).
    /// </summary>
    [TestFixture]
    public class AdvancedSettingsOrderTests
    {
        [Test]
        public void KnownSettingsFollowTheFixedOrder()
        {
            var settings = new ArrayList
            {
                new AdvancedSettingUI("AdvancedSettingsUseTls13"),
                new AdvancedSettingUI("AdvancedSettingsEnablePopupNotifications"),
                new AdvancedSettingUI("AdvancedSettingsTcpFastOpenBlock"),
                new AdvancedSettingUI("AdvancedSettingsFilteringExcludePath"),
            };

            settings.Sort(new CustomSort());

            Assert.That(settings.Cast<AdvancedSettingUI>().Select(setting => setting.Key), Is.EqualTo(new[]
            {
                "AdvancedSettingsTcpFastOpenBlock",
                "AdvancedSettingsFilteringExcludePath",
                "AdvancedSettingsEnablePopupNotifications",
                "AdvancedSettingsUseTls13",
            }));
        }
    }
}
