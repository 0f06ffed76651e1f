using System;
using System.Globalization;
using System.IO;
using System.Windows.Controls;

namespace Sollenix.Burn.Rules
{
    /// <summary>
    /// Rule that validates paths that can be used in the given environment.
    /// </summary>
    public class PathValidationRule : ValidationRule
    {
        /// <summary>
        /// Gets or sets error message.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Checks if the given input path is valid.
        /// </summary>
        /// <param name="input">Input path.</param>
        /// <returns>True if path is valid and false otherwise.</returns>
        public static bool IsValid(string input)
        {
            try
            {
                // Is path valid?
                if (!Path.IsPathRooted(input))
                {
                    return false;
                }

                Path.GetFullPath(input);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Validates path.
        /// </summary>
        /// <param name="value">Value that should be validate.</param>
        /// <param name="cultureInfo">Information about culture.</param>
        /// <returns>ValidationResult object.</returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!IsValid(value as string))
            {
                return new ValidationResult(false, ErrorMessage);
            }

            return new ValidationResult(true, null);
        }
    }
}
