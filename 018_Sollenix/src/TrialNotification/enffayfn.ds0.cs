/*
 * Bridges trial-license state to persisted application settings: the constructor loads TrialSeen
 * and the expiration notification stage from Settings.Default, and each property update writes
 * both back.
 */
namespace TrialNotification {
  using System.Runtime.CompilerServices;
  using Sollenix.Global.Model.License;
  using Sollenix.Properties;
  internal class TrialLicenseParams : LicenseParamsProxy {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public TrialLicenseParams() {
      TrialSeen = Settings.Default.TrialSeen;
      base.ExpirationNotifyStage = Settings.Default.ExpirationSeenCount;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void OnPropertyUpdate() {
      Settings.Default.TrialSeen = TrialSeen;
      Settings.Default.ExpirationSeenCount = ExpirationNotifyStage;
    }
  }
}
