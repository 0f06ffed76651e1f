/*
 * Carries a single WiX Burn LaunchAction value as a settable property.
 */
namespace Sollenix.Burn.Models
{
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    public class OperationConfiguration
    {

        public LaunchAction LaunchAction { get; set; }
    }
}
