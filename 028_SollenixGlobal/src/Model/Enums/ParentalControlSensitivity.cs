using System.Diagnostics.CodeAnalysis;
namespace Sollenix.Global.Model.Enums
{
    /// <summary>
    /// Numbering starts at 1, so 0 is not a named level and an unset field holds no defined member.
    /// </summary>
    public enum ParentalControlSensitivity
    {
        /// <summary>
        /// No restrictions
        /// </summary>
        Disabled = 1,

        /// <summary>
        /// Monitor early childhood
        /// </summary>
        EarlyChildhood = 3,

        /// <summary>
        /// Monitor young teens
        /// </summary>
        Young = 10,

        /// <summary>
        /// Monitor teens
        /// </summary>
        Teen = 13
    }
}
