using Microsoft.Win32;
using NUnit.Framework;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Settings;

namespace Sollenix.Tests.SvcSettings
{
    /// <summary>
    /// Changing a Windows tracking option of the protection settings (as ProtectionSettingsService hands the old and
    /// new settings on) writes its blocking registry value, and turning it off again removes the value.
    /// </summary>
    [TestFixture, NonParallelizable]
    public class WindowsTrackingBlockingTests
    {
        [Test]
        public void DefenderSampleSubmissionIsBlockedAndRestored()
        {
            const string key = @"SOFTWARE\Policies\Microsoft\Windows Defender\Spynet";
            var off = new ProtectionSettings { StealthModeSettings = new StealthModeSettings() };
            var on = new ProtectionSettings { StealthModeSettings = new StealthModeSettings { DisableWindowsDefender = true } };
            var service = new WindowsTrackingBlockingService();
            Registry.LocalMachine.CreateSubKey(key).Dispose();
            try
            {
                service.ApplyWindowsTrackingSettings(on, off);
                Assert.That(Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + key, "SubmitSamplesConsent", null), Is.EqualTo(2));

                service.ApplyWindowsTrackingSettings(off, on);
                Assert.That(Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + key, "SubmitSamplesConsent", null), Is.Null);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
            }
        }
    }
}
