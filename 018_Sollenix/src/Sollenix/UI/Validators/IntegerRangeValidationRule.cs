namespace Sollenix.UI.Validators
{
    using System.Globalization;
    using System.Windows.Controls;

    /// <summary>
    /// Represents integer validation.
    /// </summary>
    public class IntegerRangeValidationRule : ValidationRule
    {
        #region Private fields

        private int minimum;
        private int maximum;
        private string errorMessage;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the minimum of valid range.
        /// </summary>
        public int Minimum { get => this.minimum; set => this.minimum = value; }

        /// <summary>
        /// Gets or sets the maximum of valid range.
        /// </summary>
        public int Maximum { get => this.maximum; set => this.maximum = value; }

        /// <summary>
        /// Gets or sets the value, which will be returned when value of <see cref="System.Windows.Controls.ValidationRule"/> is not valid.
        /// </summary>
        public string ErrorMessage { get => this.errorMessage; set => this.errorMessage = value; }

        #endregion

        #region Public methods

        /// <inheritdoc />
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A non-string value becomes null here and is therefore accepted as valid, the same as
            // an empty entry.
            var stringValue = value as string;

            var validationResult = new ValidationResult(false, this.ErrorMessage);

            // Empty input is valid, so the field may be left blank.
            if (!string.IsNullOrEmpty(stringValue))
            {
                // value not convertible
                var number = 0;
                if (!int.TryParse(stringValue, out number))
                {
                    return validationResult;
                }

                // value is lower/equal than minimum
                if (number <= this.Minimum)
                {
                    return validationResult;
                }

                // value is greater/equal than maximum
                if (this.Maximum != 0 && number >= this.Maximum)
                {
                    return validationResult;
                }
            }

            return new ValidationResult(true, null);
        }

        #endregion
    }
}
