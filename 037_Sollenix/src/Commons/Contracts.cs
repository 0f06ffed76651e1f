// Sollenix.Commons.Contracts is imported by four 037 messages (HideUserAgentSettings, MaskIpAddressSettings,
// TrackerReflection, TrackingSettingsLevelValue) that use none of its members; this declares the namespace.
namespace Sollenix.Commons.Contracts
{
}
