using System.ComponentModel;

namespace Sollenix.Commons.Model.Enums
{
    public enum UpdateChannel
    {
        /// <summary>
        /// No channel chosen; below every channel, as the settings pull compares (value not in the first commit).
        /// </summary>
        NotSpecified = -1,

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
