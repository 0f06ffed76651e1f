/*
 * Attached to a TextBox, this pushes its Text binding to the source at chosen moments. Enter,
 * LostFocus or LostKeyboardFocus push at once. Any other key-up asks ThreadingUtils.Defer for a
 * push after 500 ms, under a key unique to the text box. OnAttached hooks the handlers and
 * OnDetaching unhooks them. The push itself always runs on the application dispatcher thread.
 */
using Sollenix.Commons.Threading;
using SolleNix.Utils.Threading;
using Sollenix.Helpers;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Sollenix.UI
{
    public class DelayBindingBehavior : Behavior<TextBox>
    {
        private const string UPDATE_SOURCE_KEY = "UpdateSourceBinding_";

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.LostFocus += AssociatedObject_LostFocus;
            AssociatedObject.KeyUp += AssociatedObject_KeyUp;
            AssociatedObject.LostKeyboardFocus += AssociatedObject_LostKeyboardFocus;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.LostFocus -= AssociatedObject_LostFocus;
            AssociatedObject.KeyUp -= AssociatedObject_KeyUp;
            AssociatedObject.LostKeyboardFocus -= AssociatedObject_LostKeyboardFocus;
        }

        private void AssociatedObject_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.UpdateSourceBinding();
        }

        private void AssociatedObject_KeyUp(object sender, KeyEventArgs e)
        {
            if (KeyboardHelper.IsEnter(e))
            {
                this.UpdateSourceBinding();
            }
            else
            {
                // The key is the prefix plus the text box's hash code, so requests from the same
                // box share one key. Different boxes usually differ, though hash codes are not
                // guaranteed unique.
                string key = UPDATE_SOURCE_KEY + this.AssociatedObject.GetHashCode();
                ThreadingUtils.Defer(this.UpdateSourceBinding, key, TimeSpan.FromMilliseconds(500));
            }
        }

        private void AssociatedObject_LostFocus(object sender, RoutedEventArgs e)
        {
            this.UpdateSourceBinding();
        }

        private void UpdateSourceBinding()
        {
            // Called off the dispatcher thread, the update is queued asynchronously with
            // BeginInvoke and re-entered on the UI thread rather than touching the TextBox
            // directly.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(this.UpdateSourceBinding));
                return;
            }
            BindingExpressionBase beb = BindingOperations.GetBindingExpressionBase(AssociatedObject, TextBox.TextProperty);
            // Null when Text has no binding, in which case nothing is pushed.
            if (beb != null)
            {
                beb.UpdateSource();
                // ValidateWithoutUpdate runs the binding's validation rules on the current text
                // without writing it to the source.
                beb.ValidateWithoutUpdate();
                beb.UpdateSource();
            }
        }
    }
}
