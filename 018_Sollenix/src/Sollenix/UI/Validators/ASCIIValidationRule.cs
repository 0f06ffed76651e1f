/*
 * A string validation rule that accepts input only when StringUtils.IsASCII reports it as ASCII.
 */
using System.Windows.Controls;
using SolleNix.Utils.Common;

namespace Sollenix.UI.Validators
{
	public class ASCIIValidationRule : AbstractStringValidationRule
    {
        protected override bool IsValid(string inputString)
        {
            return StringUtils.IsASCII(inputString);
        }
    }
}
