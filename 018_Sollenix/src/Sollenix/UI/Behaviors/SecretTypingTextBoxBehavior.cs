/*
 * Keeps a text box showing bullet characters while the real typed text is kept in the helper's
 * OriginText property, which takes over the Text binding once the box has loaded. Each TextChanged
 * event is turned into an edit on OriginText at the same offsets. Newly typed characters stay
 * visible briefly, then a deferred call turns the whole display into bullets. Writes of masked
 * text unhook the handler so the behavior's own updates are not read back as user edits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Threading;
using SolleNix.Utils.Common;
using SolleNix.Utils.Threading;
using SolleNix.Utils.UI.Wpf;

namespace Sollenix.UI.Behaviors
{
    public class SecretTypingTextBoxBehavior : Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += AssociatedObjectOnLoaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Loaded -= AssociatedObjectOnLoaded;
            AssociatedObject.TextChanged -= TextBoxOnTextChanged;
            // Undoes the Loaded step by sharing the binding from OriginText back to Text.
            WpfUtils.ShareBinding(AssociatedObject, TextBoxHelper.OriginTextProperty, TextBox.TextProperty, true);
        }

        private void AssociatedObjectOnLoaded(object s, RoutedEventArgs b)
        {
            WpfUtils.ShareBinding(AssociatedObject, TextBox.TextProperty, TextBoxHelper.OriginTextProperty, true);
            AssociatedObject.TextChanged += TextBoxOnTextChanged;
        }

        private void TextBoxOnTextChanged(object s, TextChangedEventArgs b)
        {
            // Only the first change that both adds and removes text is handled; any changes after
            // it in the same event are skipped.
            if (b.Changes == null) return;

            foreach (var change in b.Changes)
            {
                if (change.AddedLength > 0 && change.RemovedLength > 0)
                {
                    ReplaceTextInOriginText(change.AddedLength, change.RemovedLength, change.Offset);
                    return;
                }

                if (change.AddedLength > 0)
                {
                    InsertTextInOriginText(change.AddedLength, change.Offset);
                }

                if (change.RemovedLength > 0)
                {
                    RemoveTextFromOriginText(change.RemovedLength, change.Offset);
                }
            }
        }

        private void ReplaceTextInOriginText(int addedLength, int removedLength, int offset)
        {
            var currentText = AssociatedObject.Text;
            var originTextWithoutRemoved = CreateOriginTextWithoutChange(removedLength, offset);
            ReplaceOriginText(addedLength, offset, currentText, originTextWithoutRemoved);
        }

        private void RemoveTextFromOriginText(int removedLength, int offset)
        {
            var newOriginResult = CreateOriginTextWithoutChange(removedLength, offset);
            HideLastInput(offset);
            TextBoxHelper.SetOriginText(AssociatedObject, newOriginResult);
        }

        /// <summary>
        /// Returns OriginText with length characters cut at offset, e.g. "abcdef", offset 2, length
        /// 2 gives "ab" + "ef" = "abef".
        /// </summary>
        private string CreateOriginTextWithoutChange(int length, int offset)
        {
            var currentOriginText = TextBoxHelper.GetOriginText(AssociatedObject);
            var subStrBeforeChange = StringUtils.Substring(currentOriginText, 0, offset);
            var afterChangeStart = offset + length;
            var subStrAfterChange = StringUtils.Substring(currentOriginText, afterChangeStart, currentOriginText.Length - afterChangeStart);
            return subStrBeforeChange + subStrAfterChange;
        }

        private void InsertTextInOriginText(int newTextLength, int offset)
        {
            var currentText = AssociatedObject.Text;
            var currentOriginText = TextBoxHelper.GetOriginText(AssociatedObject);
            ReplaceOriginText(newTextLength, offset, currentText, currentOriginText);
        }

        private void ReplaceOriginText(int changesLength, int offset, string currentText, string currentOriginText)
        {
            string newOriginResult;
            // An empty OriginText, as on first input, takes the whole displayed text as the
            // secret; nothing is masked here, so it stays visible until the deferred hide runs.
            if (currentOriginText.Length == 0)
            {
                newOriginResult = currentText;
            }
            else
            {
                // The added characters are the only plain ones in the display, so they are read
                // from it at the change offset.
                var newTextInput = StringUtils.Substring(currentText, offset, changesLength);
                var leftText = new string('●', offset);
                var rightText = new string('●', currentOriginText.Length - offset);
                var subStrBeforeChange = StringUtils.Substring(currentOriginText, 0, offset);
                var subStrAfterChange = StringUtils.Substring(currentOriginText, offset, currentOriginText.Length - offset);
                // E.g. OriginText "abc" and "x" typed at offset 1: the display reads "●x●●",
                // newTextInput is "x", OriginText becomes "axbc" and the caret goes to 2.
                newOriginResult = subStrBeforeChange + newTextInput + subStrAfterChange;
                var totalOffset = offset + changesLength;
                SetMaskedTextToTextBox(leftText + newTextInput + rightText, totalOffset);
            }

            // The key is built from this text box's hash code, so each box has its own deferred
            // hide.
            var newKey = "SecretTypingKey_" + AssociatedObject.GetHashCode().ToString();
            ThreadingUtils.Defer(() => HideLastInput(), newKey, TimeSpan.FromMilliseconds(500));
            TextBoxHelper.SetOriginText(AssociatedObject, newOriginResult);
        }

        private void HideLastInput()
        {
            // Masks every character and puts the caret at the end; the work is sent to the UI
            // thread because it is started from the deferred call.
            WpfUtils.RunOnUiThread(() => ShowMask(AssociatedObject.Text.Length), true, false, DispatcherPriority.Normal);
        }

        private void HideLastInput(int caretIndex)
        {
            WpfUtils.RunOnUiThread(() => ShowMask(caretIndex), true, false, DispatcherPriority.Normal);
        }

        private void ShowMask(int caretIndex)
        {
            // The mask matches the current display length, which already reflects the edit.
            var textWithMask = new string('●', AssociatedObject.Text.Length);
            SetMaskedTextToTextBox(textWithMask, caretIndex);
        }

        private void SetMaskedTextToTextBox(string maskedText, int caretIndex)
        {
            // Unhooking first keeps this programmatic write from raising a change that would be
            // applied to OriginText again.
            AssociatedObject.TextChanged -= TextBoxOnTextChanged;
            AssociatedObject.Text = maskedText;
            AssociatedObject.Select(caretIndex, 0);
            AssociatedObject.TextChanged += TextBoxOnTextChanged;
        }
    }
}
