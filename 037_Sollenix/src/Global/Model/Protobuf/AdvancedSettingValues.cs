/*
 * Adds one-argument constructors to four generated protobuf setting messages, so a default setting
 * can be built in a single expression.
 */
namespace Sollenix.Global.Model.Protobuf
{
    // The one-value constructors WindowsAdvancedSettingsDefaultsService builds its defaults with.
    public sealed partial class BooleanAdvancedSetting
    {
        /// <summary>
        /// Chaining to this() runs the generated initialisation first, and Value is assigned after
        /// it.
        /// </summary>
        public BooleanAdvancedSetting(bool value) : this() { Value = value; }
    }

    public sealed partial class Uint32AdvancedSetting
    {
        public Uint32AdvancedSetting(uint value) : this() { Value = value; }
    }

    public sealed partial class BlockingModeAdvancedSetting
    {
        public BlockingModeAdvancedSetting(DnsBlockingMode value) : this() { Value = value; }
    }

    public sealed partial class SecureDnsFilteringMethodAdvancedSetting
    {
        public SecureDnsFilteringMethodAdvancedSetting(SecureDnsFilteringMethod value) : this() { Value = value; }
    }
}
