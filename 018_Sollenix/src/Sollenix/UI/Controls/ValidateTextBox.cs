using AbstractNotifyPropertyChanged = SolleNix.Utils.Wpf.AbstractNotifyPropertyChanged;
using System.Windows;
using System.Windows.Controls;

namespace Sollenix.UI.Controls
{
    /// <summary>
    /// TextBox that writes its text to the bound property and re-applies the binding while a validation error is shown
    /// </summary>
    public class ValidateTextBox : TextBox
    {
        /// <summary>
        /// Update property binding for work validation
        /// </summary>
        /// <param name="e">args</param>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            //Update binding while it has a validation error
            var binding = GetBindingExpression(TextProperty);
            if (binding == null)
                return;

            if (!binding.HasValidationError)
                return;

            // Only models deriving from AbstractNotifyPropertyChanged are written to directly. Any
            // other data item keeps the standard binding behaviour.
            var pr = binding.DataItem as AbstractNotifyPropertyChanged;
            if (pr == null)
                return;

            // If the resolved source name is not a public property of the data item, the method
            // does nothing.
            var targetProperty = binding.DataItem.GetType().GetProperty(binding.ResolvedSourcePropertyName);

            if (targetProperty == null)
                return;

            // Writing through reflection stores the text on the model even while the binding holds
            // a validation error.
            targetProperty.SetValue(pr, Text);

            // Re-applying the parent binding builds a new binding expression, so validation runs
            // again against the value just written.
            SetBinding(TextProperty, binding.ParentBinding);
        }
    }
}
