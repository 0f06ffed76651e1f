namespace Sollenix.Commons.Extensions
{
    using SolleNix.Utils.Rules;

    /// <summary>
    /// String checks as extension methods.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Whether the text is an e-mail address, by the utils' validation rule.
        /// </summary>
        public static bool IsValidEmail(this string email) => ValidationUtils.IsValidEmail(email);
    }
}
