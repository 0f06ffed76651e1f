using System.ComponentModel;

namespace Sollenix.Commons.Model.Enums
{
    public enum UpdateChannel
    {
        [Description("Release")]
        Release = 0,

        [Description("Beta")]
        Beta = 1,

        /// <summary>
        /// Nightly is 3, not 2; the value 2 has no member.
        /// </summary>
        [Description("Nightly (unstable)")]
        Nightly = 3
    }
}
