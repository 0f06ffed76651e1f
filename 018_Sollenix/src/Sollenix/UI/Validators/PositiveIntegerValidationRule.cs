/*
 * An integer range rule that sets its bounds in the constructor and whose IsValid defers to the
 * inherited Validate.
 */
using System.Windows.Controls;

namespace Sollenix.UI.Validators
{
	public class PositiveIntegerValidationRule : IntegerRangeValidationRule
	{
		public PositiveIntegerValidationRule()
		{
			Maximum = int.MaxValue;
			Minimum = -1;
		}

		protected bool IsValid(string inputNumber)
		{
			return Validate(inputNumber, null).IsValid;
		}
	}
}
