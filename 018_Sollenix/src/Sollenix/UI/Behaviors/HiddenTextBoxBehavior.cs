/*
 * Masks a TextBox's displayed text with '●' characters while the TextBoxHelper.OriginText attached
 * property keeps the unmasked value. Handlers are attached only after the box has loaded. The
 * Loaded handler links Text and OriginText through WpfUtils.ShareBinding, then replaces Text with
 * the masked form of OriginText. After that, every TextChanged copies Text into OriginText.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using Sollenix.UI.Converters;
using SolleNix.Utils.UI.Wpf;

namespace Sollenix.UI.Behaviors
{
    public class HiddenTextBoxBehavior : Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            this.AssociatedObject.Loaded += this.OnAssociatedElementLoaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            this.AssociatedObject.Loaded -= this.OnAssociatedElementLoaded;
            this.AssociatedObject.TextChanged -= this.OnTextChanged;

            BindingOperations.ClearBinding(this.AssociatedObject, TextBoxHelper.OriginTextProperty);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            TextBoxHelper.SetOriginText(this.AssociatedObject, this.AssociatedObject.Text);
        }

        private void OnAssociatedElementLoaded(object sender, RoutedEventArgs e)
        {
            this.AssociatedObject.TextChanged += this.OnTextChanged;

            WpfUtils.ShareBinding(this.AssociatedObject, TextBox.TextProperty, TextBoxHelper.OriginTextProperty, false);

            var text = TextToHiddenConverter.Convert((string)TextBoxHelper.GetOriginText(this.AssociatedObject), '●') as string;

            if (text == null) 
                return;

            // Unhooking around the assignment stops OnTextChanged from copying the masked string
            // back into OriginText.
            this.AssociatedObject.TextChanged -= this.OnTextChanged;

            this.AssociatedObject.Text = text;

            this.AssociatedObject.TextChanged += this.OnTextChanged;
        }
    }
}
