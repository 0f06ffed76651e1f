using System;
using System.Windows.Controls;
using Sollenix.UI.Validators;
using Sollenix.ViewModel;

namespace Sollenix.View.Validators
{
    public class SupportMessageValidationRule : AbstractStringValidationRule
    {
        /// <summary>
        ///     Gets or Sets the Object to Compare with
        /// </summary>
        public SupportMessageTemplate SelectedTemplate { get; set; }

        /// <summary>
        ///     Performs the validation using the specified Logic
        /// </summary>
        /// <param name="inputString">the inputString</param>
        /// <returns>the Validation Result</returns>
        protected override bool IsValid(String inputString)
        {
            if (SelectedTemplate == null)
            {
                // With no template chosen there is nothing to compare against, so any message
                // passes.
                return true;
            }

            // Leading and trailing whitespace is ignored and the comparison is case-sensitive, so
            // a message that differs from the template only in surrounding spaces is rejected.
            return SelectedTemplate != null &&
                   (String) SelectedTemplate.MessageTemplate.Trim() != (String) inputString.Trim();
        }
    }
}
