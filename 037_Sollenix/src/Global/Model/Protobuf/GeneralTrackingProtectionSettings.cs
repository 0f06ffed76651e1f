namespace Sollenix.Global.Model.Protobuf
{
    public sealed partial class GeneralTrackingProtectionSettings
    {
        /// <summary>
        /// The settings ProtectionSettingsService stores when none are saved: the predefined default
        /// level (Medium, as its custom preset reset uses); Enabled keeps its protobuf default.
        /// </summary>
        public static GeneralTrackingProtectionSettings Default => new() { Level = TrackingSettingsLevel.Medium };
    }
}
