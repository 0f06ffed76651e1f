using System.Windows.Controls;

namespace Sollenix.View.Validators
{
    /// <summary>
    /// Accepts whole numbers strictly between Minimum and Maximum; a Maximum of 0 drops the upper
    /// check, so with the defaults only positive numbers pass.
    /// </summary>
    public class IntegerRangeValidationRule : AbstractNumberValidationRule
    {
        /// <summary>
        ///     Gets or sets the lower bound. Only values greater than it are valid.
        /// </summary>
        /// <value>The lower bound. The default value is 0.</value>
        public int Minimum { get; set; }

        /// <summary>
        ///     Gets or sets the upper bound. Only values less than it are valid. 0 means infinity.
        /// </summary>
        /// <value>The upper bound. The default value is 0 (no maximum).</value>
        public int Maximum { get; set; }

        protected override bool IsValid(int inputNumber)
        {
            // Both bounds are exclusive: with Minimum 1 and Maximum 10, only 2 through 9 pass.
            return inputNumber > Minimum && (Maximum == 0 || inputNumber < Maximum);
        }
    }
}
