namespace Sollenix.Burn.Commons
{
    using System.Text.RegularExpressions;

    public static class ValidationUtils
    {
        private static readonly Regex EMAIL_REGEX = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$", RegexOptions.Compiled);

        /// <summary>
        /// One '@', no spaces, and a dot in the domain part.
        /// </summary>
        public static bool IsValidEmail(this string email)
        {
            return !string.IsNullOrEmpty(email) && EMAIL_REGEX.IsMatch(email);
        }
    }
}
