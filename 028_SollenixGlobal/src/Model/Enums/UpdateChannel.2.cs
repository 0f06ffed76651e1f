using System.ComponentModel;

namespace Sollenix.Global.Model.Enums
{
    /// <summary>
    /// Specifies the channels for updates of the application components
    /// </summary>
    public enum UpdateChannel
    {
        /// <summary>
        /// Description holds the display text, which can differ from the member name.
        /// </summary>
        [Description("Release")]
        Release,

        [Description("Beta")]
        Beta,

        /// <summary>
        /// Nightly is set to 3, so the value 2 is not a named channel.
        /// </summary>
        [Description("Nightly (unstable)")]
        Nightly = 3
    }
}
